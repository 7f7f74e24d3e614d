/*
 * In Start, shifts every UV of this object's mesh by xOffset and yOffset, logging each original
 * value, then removes itself.
 */
using UnityEngine;

public class UVoffset : MonoBehaviour {
	public float xOffset;
	public float yOffset;

	void Start () {
		Vector2[] meshUVs = new Vector2[GetComponent<MeshFilter>().mesh.vertices.Length];
		
		meshUVs = GetComponent<MeshFilter>().mesh.uv;
		for(int i=0;i<meshUVs.Length;i++)
		{
			Debug.Log("uv--> X: "+meshUVs[i].x+"  Y: "+meshUVs[i].y);
			meshUVs[i] = new Vector2(meshUVs[i].x+xOffset,meshUVs[i].y+yOffset);
		}
		
		
		// Reading MeshFilter.mesh gives this object its own mesh instance, so the shift leaves the
		// shared asset unchanged.
		GetComponent<MeshFilter>().mesh.uv = meshUVs;
		Destroy(this);
	}

}
