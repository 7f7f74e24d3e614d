/*
 * Empty component; attaching it makes Unity add a MeshFilter and a MeshRenderer.
 */
using UnityEngine;

[RequireComponent(typeof (MeshFilter))]
[RequireComponent(typeof (MeshRenderer))]
public class RenderQueueEditor : MonoBehaviour {

}
