/*
 * Sets the _Highlighted float on this renderer's own material instance to 1 while the mouse is
 * over the object and back to 0 when it leaves.
 */
using UnityEngine;

namespace TFHC_Shader_Samples
{
    public class highlightAnimated : MonoBehaviour
    {
        Material mat;
        void Start()
        {
            mat = GetComponent<Renderer>().material;
        }
        void OnMouseEnter()
        {
            switchhighlighted(true);
        }
        void OnMouseExit()
        {
            switchhighlighted(false);
        }
        void switchhighlighted(bool highlighted)
        {
            mat.SetFloat("_Highlighted", highlighted ? 1f : 0f);
        }
    }
}
