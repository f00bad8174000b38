using UnityEngine;

/// <summary>
/// A key press for a script that acts in FixedUpdate. The press is read by the first physics step
/// of its frame, or by the next step if its frame had none; a press while time is stopped is not
/// kept. The owner calls Update from its Update and Read from its FixedUpdate.
/// </summary>
public class Fixed_step_press
{
    KeyCode key;
    bool pending;
    bool stepped;

    public Fixed_step_press(KeyCode i_key)
    {
        key = i_key;
    }

    public void Update()
    {
        pending = pending || Input.GetKeyDown(key) && !stepped && Time.timeScale > 0;
        stepped = false;
    }

    public bool Read()
    {
        bool pressed = Input.GetKeyDown(key) && !stepped || pending;
        stepped = true;
        pending = false;
        return pressed;
    }
}
