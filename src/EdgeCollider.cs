/*
 * Builds three trigger BoxCollider2D children that share this object's layer and a configurable
 * tag. It places them just outside the main camera's left, right and bottom edges, and offsets
 * each by half its thickness so its inner face meets the edge.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class EdgeCollider : MonoBehaviour
{
    public static EdgeCollider instance = null;

    [SerializeField]
    private float zPosition;

    private Vector2 screenSize;

    private Transform bottomCollider;

    private Transform leftCollider;

    private Transform rightCollider;

    private Vector3 cameraPos;

    [SerializeField]
    private float colDepth = 4f;

    [SerializeField]
    private string colliderTag = "OnlyProjectilesVoid";

    private void Awake()
    {
        // Each Awake overwrites the static reference, so the last instance to wake is the one
        // referenced.
        instance = this;

        bottomCollider = new GameObject().transform;
        rightCollider = new GameObject().transform;
        leftCollider = new GameObject().transform;

        bottomCollider.name = "BottomCollider";
        rightCollider.name = "RightCollider";
        leftCollider.name = "LeftCollider";

        bottomCollider.tag = colliderTag;
        rightCollider.tag = colliderTag;
        leftCollider.tag = colliderTag;

        bottomCollider.gameObject.layer = gameObject.layer;
        rightCollider.gameObject.layer = gameObject.layer;
        leftCollider.gameObject.layer = gameObject.layer;

        bottomCollider.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        rightCollider.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        leftCollider.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;

        bottomCollider.parent = transform;
        rightCollider.parent = transform;
        leftCollider.parent = transform;

        cameraPos = Camera.main.transform.position;

        // These are half the view's world width and height: a 10 by 6 unit view gives screenSize
        // (5, 3).
        screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0f, 0f)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0f))) * 0.5f;
        screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0f, 0f)), Camera.main.ScreenToWorldPoint(new Vector2(0f, Screen.height))) * 0.5f;
        rightCollider.localScale = new Vector3(colDepth, screenSize.y * 16f, colDepth);
        // With camera x 0, half-width 5 and colDepth 4, this centres the wall at x 7, spanning 5
        // to 9. Side walls are sixteen half-heights tall.
        rightCollider.localPosition = new Vector3(cameraPos.x + screenSize.x + (rightCollider.localScale.x * 0.5f), cameraPos.y * 2f, zPosition);

        leftCollider.localScale = new Vector3(colDepth, screenSize.y * 16f, colDepth);
        leftCollider.localPosition = new Vector3(cameraPos.x - screenSize.x - (leftCollider.localScale.x * 0.5f), cameraPos.y * 2f, zPosition);

        bottomCollider.localScale = new Vector3(screenSize.x * 2f, colDepth * 0.25f, colDepth);
        // The bottom wall is colDepth / 4 thick: with colDepth 4, half-height 3 and camera y 0, it
        // is centred at y -3.5.
        bottomCollider.localPosition = new Vector3(cameraPos.x, cameraPos.y - screenSize.y - (bottomCollider.localScale.y * 0.5f), zPosition);
    }
}
