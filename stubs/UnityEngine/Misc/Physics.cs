// Stand-in for Unity's physics pieces the scripts use: Collider, CharacterController, ControllerColliderHit,
// Rigidbody, ForceMode, PrimitiveType, LayerMask. There is no physics world here: no gravity, no contacts.
namespace UnityEngine
{
    public class Collider : Component { }

    public class CharacterController : Collider
    {
        // Moves the transform at `speed` units a second along the ground (Y is ignored, as in Unity; with no
        // ground to fall to, the controller stays at its height). Returns whether it is grounded.
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public class ControllerColliderHit
    {
        public Transform transform { get; internal set; }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    // Moves its transform by its velocity each frame; forces change the velocity.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = 0.02f; // one physics step at Unity's default fixed timestep
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (dt / mass); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        void Update() { transform.position += velocity * Time.deltaTime; }
    }

    public enum PrimitiveType { Cube = 3 }

    public struct LayerMask
    {
        // Unity's built-in layers (the game names only "UI"); -1 for a name that is not a layer.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "TransparentFX": return 1;
                case "Ignore Raycast": return 2;
                case "Water": return 4;
                case "UI": return 5;
                default: return -1;
            }
        }
    }
}
