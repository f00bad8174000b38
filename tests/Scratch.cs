using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class Scratch : Stage
{
    readonly ITestOutputHelper o; public Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact] public void Debug()
    {
        Load("stage01");
        Input.Press(KeyCode.Mouse0);
        for (int i = 0; i < 100; i++) {
            Engine.Frame(0.02f);
            var hand = GameObject.Find("Right hand"); var muzzle = GameObject.Find("muzzle");
            if (i % 5 == 0) o.WriteLine($"{i} player {GameObject.Find("Player").transform.position} muzzle {muzzle.transform.position} {muzzle.transform.forward} target {Get<Camera_aim>("Main Camera").target_object} bullets {UnityEngine.Object.FindObjectsOfType<Bullet>().Length} turret {Get<Enemy_common>("Turret").hp} {GameObject.Find("Turret").transform.position} drone {GameObject.Find("Drone").transform.position} frag {Get<Player>("Player").amount_fragments} hp {Get<Player>("Player").amount_hp} errs {Engine.errors} dv {Get<Rigidbody>("Drone").velocity} grav {Get<Rigidbody>("Drone").useGravity} aw {Field(Get<Enemy_flying>("Drone"),"awaken")} rot {GameObject.Find("Drone").transform.eulerAngles} av {Get<Rigidbody>("Drone").angularVelocity}");
        }
    }
}
