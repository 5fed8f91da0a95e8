// Stand-in for Unity's Input System (UnityEngine.InputSystem): the callback context an action
// hands to its callbacks, with its phase and value.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            private object value;
            private InputActionPhase phase;
            public bool performed => this.phase == InputActionPhase.Performed;
            public bool canceled => this.phase == InputActionPhase.Canceled;

            public CallbackContext(InputActionPhase phase, object value = null)
            {
                this.phase = phase;
                this.value = value;
            }

            public T ReadValue<T>() where T : struct => this.value is T v ? v : default;
        }
    }
}
