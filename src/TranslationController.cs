/*
 * Moves the object among a list of preset world-space offsets from where it started. Each MoveTo
 * variant picks an index, stops any move in progress and starts one coroutine. The coroutine
 * shifts the transform by the change in currentOffset each frame, so other motion of the transform
 * is kept. Because currentOffset is shared, a new move starts from wherever the interrupted one
 * stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TranslationController : MonoBehaviour
{
    [SerializeField]
    private List<Vector3> movementOffsets;
    [SerializeField]
    private float timeToMove;

    private int currentOffsetIndex;

    [SerializeField]
    private bool smooth = true;
    [SerializeField]
    private float smoothModifier = 2.0f;

    private Vector3 currentOffset = Vector3.zero;

    private void Awake()
    {
        // Adds the zero offset as the last entry, so the rest position has an index. MoveToNext
        // from the start wraps to 0.
        movementOffsets.Add(currentOffset);
        currentOffsetIndex = movementOffsets.Count - 1;
    }

    /// <summary>
    /// Moves to the position at given offset location
    /// </summary>
    /// <param name="offsetIndex">The index of the offset</param>
    public void MoveTo(int offsetIndex)
    {
        // The index must be below Count.
        if (offsetIndex < movementOffsets.Count)
        {
            MoveTo(movementOffsets[offsetIndex]);
            currentOffsetIndex = offsetIndex;
        }
        else
        {
            Debug.LogError("TranslationController.MoveTo: locationIndex, " + offsetIndex + " out of bounds, [0, " + movementOffsets.Count + ")");
        }
    }
    /// <summary>
    /// Moves to the next indexed position. Loops at end
    /// </summary>
    public void MoveToNext()
    {
        int newOffsetIndex = currentOffsetIndex + 1;
        if (newOffsetIndex >= movementOffsets.Count)
        {
            newOffsetIndex = 0;
        }
        MoveTo(movementOffsets[newOffsetIndex]);
        currentOffsetIndex = newOffsetIndex;
    }
    /// <summary>
    /// Moves to the previous indexed position. Loops at beginning
    /// </summary>
    public void MoveToPrevious()
    {
        // From index 0 this wraps to the last entry, which is the rest position.
        int newOffsetIndex = currentOffsetIndex - 1;
        if (newOffsetIndex >= movementOffsets.Count || newOffsetIndex < 0)
        {
            newOffsetIndex = movementOffsets.Count - 1;
        }
        MoveTo(movementOffsets[newOffsetIndex]);
        currentOffsetIndex = newOffsetIndex;
    }

    private void MoveTo(Vector3 offset)
    {
        // Also stops any other coroutine running on this component.
        StopAllCoroutines();
        if (smooth)
        {
            StartCoroutine(SmoothMove(offset, timeToMove));
        }
        else
        {
            StartCoroutine(LerpMove(offset, timeToMove));
        }
    }

    private System.Collections.IEnumerator SmoothMove(Vector3 targetOffset, float time)
    {
        Vector3 currentVelocity = Vector3.zero;
        while (time > 0.0f)
        {
            // The smoothing time shrinks as time runs out, so the move speeds up to finish. For
            // example, with timeToMove 1 and smoothModifier 2, it starts at 0.5.
            Vector3 newOffset = Vector3.SmoothDamp(this.currentOffset, targetOffset, ref currentVelocity, time / smoothModifier);
            transform.position += newOffset - currentOffset;
            currentOffset = newOffset;

            time -= Time.deltaTime;

            yield return null;
        }

        // Snaps the remainder so the move ends exactly on the target.
        transform.position += targetOffset - currentOffset;
        currentOffset = targetOffset;
    }
    private System.Collections.IEnumerator LerpMove(Vector3 targetOffset, float time)
    {
        Vector3 initialOffset = currentOffset;
        float curTime = 0.0f;
        while (curTime < time)
        {
            curTime += Time.deltaTime;

            // On the last frame, curTime / time can exceed 1, and Lerp clamps it to the target.
            // With time 0 or less, the loop is skipped and the snap below applies the whole move.
            Vector3 newOffset = Vector3.Lerp(initialOffset, targetOffset, curTime / time);
            transform.position += newOffset - currentOffset;
            currentOffset = newOffset;

            yield return null;
        }

        transform.position += targetOffset - currentOffset;
        currentOffset = targetOffset;
    }
}
