using UnityEngine.InputSystem;

/// <summary>
/// The input actions' generated class, as far as the scripts use it: the Player map's callbacks.
/// </summary>
public class InputMaster
{
    public interface IPlayerActions
    {
        void OnMovement(InputAction.CallbackContext context);
        void OnJump(InputAction.CallbackContext context);
        void OnDash(InputAction.CallbackContext context);
        void OnRepair(InputAction.CallbackContext context);
    }
}
