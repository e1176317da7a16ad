/*
 * Turns touch and mouse input into calls on registered IInputListener objects each frame, with
 * positions in world space. Awake sets the static instance and creates the listener list, so
 * listeners must register after this Awake has run. Update passes each touch on by its finger ID
 * and phase. Mouse input is used only when there are no touches, and stands in as a touch with ID
 * 10.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class InputManager : MonoBehaviour
{
    public static InputManager instance = null;
    private List<IInputListener> listeners;
    private Camera mainCamera;


    private void Awake()
    {
        // The last InputManager to wake up becomes the shared instance.
        instance = this;
        listeners = new List<IInputListener>();
        // The main camera is cached once here, so later camera changes are not picked up.
        mainCamera = Camera.main;
    }

    private void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            // Screen positions become world points through the cached camera before listeners see
            // them.
            HandleTouch(touch.fingerId, mainCamera.ScreenToWorldPoint(touch.position), touch.phase);
        }

        // Mouse input is ignored while any finger touches, so one device's press is not reported
        // twice.
        if (Input.touchCount == 0)
        {
            // In the frame the button goes down, both this and the held check below are true, so
            // listeners get Began and then Moved in that same frame.
            if (Input.GetMouseButtonDown(0))
            {
                HandleTouch(10, mainCamera.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Began);
            }

            // Moved is sent every frame the button is held, even if the mouse stays still.
            if (Input.GetMouseButton(0))
            {
                HandleTouch(10, mainCamera.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Moved);
            }

            if (Input.GetMouseButtonUp(0))
            {
                HandleTouch(10, mainCamera.ScreenToWorldPoint(Input.mousePosition), TouchPhase.Ended);
            }
        }
    }

    public void AddInputListener(IInputListener listener)
    {
        listeners.Add(listener);
    }

    /// <summary>
    /// Stationary touches have no case here, so listeners are not called for them.
    /// </summary>
    private void HandleTouch(int touchFingerId, Vector3 touchPosition, TouchPhase touchPhase)
    {
        switch (touchPhase)
        {
            case TouchPhase.Began:
                for (int i = 0; i < listeners.Count; i++)
                {
                    listeners[i].OnTouchBegan(touchFingerId, touchPosition);
                }

                break;
            case TouchPhase.Moved:
                for (int i = 0; i < listeners.Count; i++)
                {
                    listeners[i].OnTouchMoved(touchFingerId, touchPosition);
                }

                break;
            case TouchPhase.Canceled:
                for (int i = 0; i < listeners.Count; i++)
                {
                    listeners[i].OnTouchCanceled(touchFingerId, touchPosition);
                }

                break;
            case TouchPhase.Ended:
                for (int i = 0; i < listeners.Count; i++)
                {
                    listeners[i].OnTouchEnded(touchFingerId, touchPosition);
                }

                break;
        }
    }
}
