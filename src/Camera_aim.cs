/*
 * Picks aim targets on screen from enemy_list. An enemy counts as in sight when it lies in front
 * of the main camera and its screen point is inside a circle around the screen centre whose radius
 * reaches the right_circle UI element. In single mode the in-sight enemy nearest the centre
 * becomes target_object and marker_1 is drawn over it, hidden while the right mouse button is
 * held. In multi mode in-sight enemies are added to lockon_objects, which only grows until
 * ResetList, and each lock-on is drawn with the marker instance at the same index. Line_of_sight
 * gives the point this object's forward ray aims at.
 */
using System.Collections.Generic;
using UnityEngine.PostProcessing;
using UnityEngine;
using UnityEngine.UI;

public class Camera_aim : MonoBehaviour
{
    public GameObject right_circle;
    Vector2 vector_right_circle;
    Vector2 vector_center;
    GameObject closest_object;
    public GameObject target_object;
    
    public GameObject marker_1;
    
    float sight_length;
    public Canvas ui_canvas;
    public bool multi_mode;
    public List<GameObject> markers;
    public List<GameObject> enemy_list = new List<GameObject>();
    public List<GameObject> insight_objects = new List<GameObject>();
    public List<GameObject> lockon_objects = new List<GameObject>();
    List<GameObject> markers_for_multi = new List<GameObject>();
    
    // Start is called before the first frame update
    void Start()
    {
        RectTransform rectt = right_circle.GetComponent<RectTransform>();
        // Radius in pixels, fixed at Start: with the screen centre at (960, 540) and the circle at
        // (1260, 540) it is 300.
        vector_right_circle = RectTransformUtility.PixelAdjustPoint(rectt.position, rectt, ui_canvas);
        vector_center = new Vector2(Camera.main.pixelWidth / 2f, Camera.main.pixelHeight / 2f);
        sight_length = Vector2.Distance(vector_center, vector_right_circle);
        foreach(GameObject marker in markers)
        {
            // One instance per marker prefab. Update draws each lock-on with the instance at the same
            // index, so the two lists stay aligned by position.
            GameObject created_m = Instantiate(marker, transform.position, transform.rotation);
            created_m.transform.parent = gameObject.transform;
            markers_for_multi.Add(created_m);
            created_m.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        int n = enemy_list.Count;
        closest_object = null;

        for (int i = 0; i < n; i++)
        {
            Vector2 vector_enemy = RectTransformUtility.WorldToScreenPoint(Camera.main, enemy_list[i].transform.position);
            // Camera-space z above zero means in front of the camera; points behind it still get a
            // screen position, so without this check they could be picked.
            float object_distance = Camera.main.transform.InverseTransformPoint(enemy_list[i].transform.position).z;
            float dis = Vector2.Distance(vector_enemy, vector_center);
            if (dis < sight_length && object_distance > 0)
            {
                if (multi_mode)
                {
                    // Linear duplicate check, so each enemy appears in lockon_objects at most
                    // once.
                    bool dup = false;
                    foreach(GameObject duplicate in lockon_objects)
                    {
                        if(enemy_list[i] == duplicate)
                        {
                            dup = true;
                        }
                    }
                    if (!dup) lockon_objects.Add(enemy_list[i]);
                }
                else
                {
                    // insight_objects is rebuilt each frame and emptied at the end of Update; in
                    // single mode the multi markers are hidden whenever an enemy is in sight.
                    insight_objects.Add(enemy_list[i]);
                    foreach (GameObject check in markers_for_multi)
                    {
                        check.SetActive(false);
                    }
                }
            }
        }

        int insights = insight_objects.Count;
        float min_distance = Mathf.Infinity;
        for (int i = 0; i < insights; i++)
        {
            Vector2 vector_insights = RectTransformUtility.WorldToScreenPoint(Camera.main, insight_objects[i].transform.position);
            float object_distance = Camera.main.transform.InverseTransformPoint(insight_objects[i].transform.position).z;
            float dis = Vector2.Distance(vector_insights, vector_center);
            // Closeness is measured on screen from the centre, not by world distance.
            if (dis < min_distance && object_distance > 0)
            {
                min_distance = dis;
                closest_object = insight_objects[i];
            }
        }

        if (closest_object && !multi_mode)
        {
            Vector2 target_screen = RectTransformUtility.WorldToScreenPoint(Camera.main, closest_object.transform.position);
            // A z of 0.5 turns the screen point into a world point half a unit in front of the
            // camera, so the marker sits over the enemy on screen.
            Vector3 target = new Vector3(target_screen.x, target_screen.y, 0.5f);
            target_object = closest_object;
            marker_1.transform.position = Camera.main.ScreenToWorldPoint(target);
            if (Input.GetMouseButton(1))
            {
                marker_1.SetActive(false);
            }
            else
            {
                marker_1.SetActive(true);
            }            
        }
        else
        {
            marker_1.SetActive(false);
            // Also reached in multi mode, where target_object stays null.
            target_object = null;
        }

        int marker_index = 0;
        foreach(GameObject lockon in lockon_objects)
        {
            // Lock-ons past the last marker instance stay locked but are not drawn.
            if(marker_index >= markers_for_multi.Count) break;
            // A destroyed lock-on compares equal to null under Unity's rules and keeps its slot,
            // so later lock-ons keep their marker indices while its own marker is hidden.
            if(lockon != null)
            {
                Vector2 lockon_screen = RectTransformUtility.WorldToScreenPoint(Camera.main, lockon.transform.position);
                Vector3 lockon_pos = new Vector3(lockon_screen.x, lockon_screen.y, 0.5f);
                markers_for_multi[marker_index].transform.position = Camera.main.ScreenToWorldPoint(lockon_pos);
                markers_for_multi[marker_index].SetActive(true);
            }
            else
            {
                markers_for_multi[marker_index].SetActive(false);
            }
            marker_index++;
        }

        insight_objects.Clear();

    }

    /// <summary>
    /// Returns the first collider point hit along this object's forward ray, or a point 100000
    /// units ahead when nothing is hit.
    /// </summary>
    public Vector3 Line_of_sight()
    {
        Ray forward = new Ray(this.transform.position, this.transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(forward, out hit, Mathf.Infinity))
        {
            return hit.point;
        }
        else
        {
            return this.transform.forward * 100000 + this.transform.position;
        }
    }

    /// <summary>
    /// Assigns a new list rather than clearing, so any other holder of the old list keeps its
    /// entries. The markers of the old lock-ons are hidden.
    /// </summary>
    public void ResetList(){
        lockon_objects = new List<GameObject>();
        foreach(GameObject marker in markers_for_multi) marker.SetActive(false);
    }


    
}
