using UnityEngine;

/// <summary>
/// Receives the touches InputManager reads each frame, with their positions in world space.
/// </summary>
public interface IInputListener
{
    void OnTouchBegan(int touchFingerId, Vector3 touchPosition);
    void OnTouchMoved(int touchFingerId, Vector3 touchPosition);
    void OnTouchCanceled(int touchFingerId, Vector3 touchPosition);
    void OnTouchEnded(int touchFingerId, Vector3 touchPosition);
}
