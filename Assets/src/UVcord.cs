using UnityEngine;

//one cell of a texture atlas: a rectangle in pixels (origin bottom left) whose neighbours of the same size hold the other states
[System.Serializable]
public class UVcord {
	public int textureSize = 1024;
	public Vector2 pxMin;
	public Vector2 pxMax;

	public UVcord() {}

	public UVcord(int textureSize, Vector2 pxMin, Vector2 pxMax) {
		this.textureSize = textureSize;
		this.pxMin = pxMin;
		this.pxMax = pxMax;
	}

	//shows the cell xIndex to the right and yIndex below the first one on the target's quads
	public void setObjectUVs(GameObject target, int xIndex, int yIndex) {
		Vector2 size = pxMax - pxMin;
		// example: cell (0,600)-(340,1024) has size (340,424). Index 2, state 1 gives min (680,
		// 176), divided by 1024 that is about (0.664, 0.172).
		Vector2 min = new Vector2(pxMin.x + xIndex * size.x, pxMin.y - yIndex * size.y) / textureSize;
		foreach (MeshFilter filter in target.GetComponentsInChildren<MeshFilter>(true)) {
			// reading filter.mesh gives this object its own mesh copy, so other buttons sharing
			// the mesh keep their UVs.
			Mesh mesh = filter.mesh;
			Vector3[] v = mesh.vertices;
			if (v.Length == 0) continue;
			Vector3 low = v[0], high = v[0];
			foreach (Vector3 p in v) {
				// z is dropped; only the quad's x and y extent maps onto the cell.
				low = new Vector3(Mathf.Min(low.x, p.x), Mathf.Min(low.y, p.y), 0);
				high = new Vector3(Mathf.Max(high.x, p.x), Mathf.Max(high.y, p.y), 0);
			}
			Vector2[] uv = new Vector2[v.Length];
			for (int i = 0; i < v.Length; i++) {
				// a zero width or height puts every vertex on the cell's edge instead of dividing
				// by zero.
				float u = high.x > low.x ? (v[i].x - low.x) / (high.x - low.x) : 0;
				float w = high.y > low.y ? (v[i].y - low.y) / (high.y - low.y) : 0;
				uv[i] = min + new Vector2(u * size.x, w * size.y) / textureSize;
			}
			mesh.uv = uv;
		}
	}

	//a level button: column by level, row by state (0 unlocked, 1 locked)
	public void setBaseUVs(GameObject target, int index, int state) {
		setObjectUVs(target, index, state);
	}
}
