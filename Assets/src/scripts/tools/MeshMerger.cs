/*
 * Merges the assigned mesh filters into one mesh drawn by a SkinnedMeshRenderer on this object, or
 * all child mesh filters when none are assigned. Each source mesh becomes one bone bound to its
 * own transform with an identity bind pose, so its vertices keep following that object as it
 * moves. The source renderers are disabled, and if no material is set the first source's shared
 * material is used.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour 
{
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start () 
	{
		if( meshFilters.Length == 0 )
		{
			Component[] tmpFilters = GetComponentsInChildren<MeshFilter>();
			meshFilters = new MeshFilter[ tmpFilters.Length ];
			
			int cnt = 0;
			foreach( Component c in tmpFilters )
			{
				meshFilters[ cnt++ ] = (MeshFilter)c;
			}
		}
		
		int totVerts = 0;
		int totNormals = 0;
		int totTris = 0;
		int totUvs = 0;
		
		foreach( MeshFilter mf in meshFilters )
		{
			totVerts += mf.mesh.vertices.Length;
			totNormals += mf.mesh.normals.Length;
			totTris += mf.mesh.triangles.Length;
			totUvs += mf.mesh.uv.Length;
			
			if( material == null )
				material = mf.gameObject.renderer.sharedMaterial;
		}
		
		Vector3[] verts = new Vector3[totVerts];
		Vector3[] normals = new Vector3[totVerts];
		Transform[] bones = new Transform[ meshFilters.Length ];
		
		Matrix4x4[] bindPoses = new Matrix4x4[ meshFilters.Length ];
		BoneWeight[] weights = new BoneWeight[ totVerts ];
		
		int[] tris = new int[ totTris ];
		Vector2[] uvs = new Vector2[ totVerts ];
		
		int vOffset = 0;
		int nOffset = 0;
		int tOffset = 0;
		int uOffset = 0;
		
		int curBone = 0;
		
		foreach( MeshFilter mf in meshFilters )
		{
			foreach( int v in mf.mesh.triangles )
			{
				// Triangle indices are shifted by the number of vertices already copied. For
				// example, if the first mesh has 24 vertices, index 0 of the second mesh becomes
				// 24.
				tris[ tOffset++ ] = v + vOffset;
			}
			
			bones[ curBone ] = mf.transform;
			bindPoses[ curBone ] = Matrix4x4.identity;
			
			foreach( Vector3 v in mf.mesh.vertices )
			{
				// Every vertex is fully weighted to the bone of its own mesh.
				weights[ vOffset ].weight0 = 1f;
				weights[ vOffset ].boneIndex0 = curBone;

				verts[ vOffset++ ] = v;
			}
			
			foreach( Vector3 v in mf.mesh.normals )
			{
				normals[ nOffset++ ] = v;
			}
			
			foreach( Vector2 v in mf.mesh.uv )
			{
				uvs[ uOffset++ ] = v;
			}
			// Normals and UVs restart at the vertex offset, so all three arrays stay aligned per
			// vertex even if a mesh has fewer normals or UVs than vertices.
			nOffset = uOffset = vOffset;

			curBone++;

			MeshRenderer meshRend = mf.gameObject.GetComponent<MeshRenderer>();
			
			if( meshRend )
				meshRend.enabled = false;
		}
		
		
		Mesh fusion = new Mesh();
		fusion.name = gameObject.name;
		fusion.vertices = verts;
		fusion.normals = normals;
		fusion.boneWeights = weights;
		fusion.uv = uvs;
		fusion.triangles = tris;
		fusion.bindposes = bindPoses;
		
		
		SkinnedMeshRenderer skinnedMeshRenderer = gameObject.AddComponent<SkinnedMeshRenderer>();
		skinnedMeshRenderer.sharedMesh = fusion;
		skinnedMeshRenderer.bones = bones;
		renderer.sharedMaterial = material;
	}
}
