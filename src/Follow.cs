/*
 * Eases this object's position toward a target Transform each frame, copying the target's
 * coordinate on each enabled axis and keeping its own on each disabled one.
 */
using UnityEngine;

public class Follow : MonoBehaviour
{
    [Range(0.05f,1)]
    public float Snappiness = 0.15f;
    public Vector3 Offset;
    public bool X = true;
    public bool Y = true;
    public bool Z = true;
    public Transform ToFollow;
    public void Update()
    {
        if(ToFollow != null)
        {
            Vector3 pos = Vector3.zero;
            if (!X)
            {
                pos += new Vector3(transform.position.x, 0,0);
            }
            else
            {
                pos += new Vector3(ToFollow.position.x, 0, 0);
            }
            if (!Y)
            {
                pos += new Vector3(0,transform.position.y,0);
            }
            else
            {
                pos += new Vector3(0,ToFollow.position.y,0);
            }
            if (!Z)
            {
                pos += new Vector3(0, 0, transform.position.z);
            }
            else
            {
                pos += new Vector3(0, 0, ToFollow.position.z);
            }
            // The easing factor is Snappiness × deltaTime × 30. At 30 fps it equals Snappiness, so
            // 0.15 covers 15% of the remaining gap each frame; at 60 fps it is 7.5% per frame.
            // Lerp clamps the factor at 1, so a very long frame snaps straight to the target.
            transform.position = Vector3.Lerp(transform.position,pos,Snappiness * Time.deltaTime * 30);
        }
    }
}
