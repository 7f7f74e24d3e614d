/*
 * Combines the meshes of this object and its children into one mesh, using a MeshFilter and a
 * MeshRenderer added here. That renderer casts no shadows and uses the first non-null child
 * material. With destructiveCombine the child renderers are destroyed; otherwise they are only
 * disabled. Child Building components receive this merger through SetMergeParent, and Remove
 * rebuilds the combined mesh without the meshes it is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshMergerStatic : MonoBehaviour
{
	public bool destructiveCombine = true;

	private MeshFilter myFilter;
	private MeshRenderer myRenderer;
    private List<MeshFilter> meshFilters;

	void Awake()
	{
	    // The list is gathered before the new MeshFilter is added, so it holds only the filters
	    // that already existed.
	    meshFilters = new List<MeshFilter>( GetComponentsInChildren<MeshFilter>() );
        CombineInstance[] combine = new CombineInstance[ meshFilters.Count ];
        
        myFilter = (MeshFilter)gameObject.AddComponent<MeshFilter>();
        myRenderer = (MeshRenderer)gameObject.AddComponent<MeshRenderer>();
        myRenderer.castShadows = false;
        myRenderer.receiveShadows = false;
        
        for( int i = 0; i < meshFilters.Count; i++ )
        {
            if( myRenderer.sharedMaterial == null && meshFilters[ i ].renderer.sharedMaterial != null )
                myRenderer.sharedMaterial = meshFilters[ i ].renderer.sharedMaterial;
            
            combine[ i ].mesh = meshFilters[ i ].sharedMesh;
            // Each source mesh is baked with its own local-to-world matrix.
            combine[ i ].transform = meshFilters[ i ].transform.localToWorldMatrix;
            
			if( !destructiveCombine )
				meshFilters[ i ].gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        
        myFilter.mesh = new Mesh();
        myFilter.mesh.CombineMeshes(combine);
        
		if( destructiveCombine )
	        foreach( MeshFilter mf in meshFilters )
	            if( mf != myFilter )
	                Destroy( mf.GetComponent<MeshRenderer>() );

		Building[] b = GetComponentsInChildren<Building>();
		foreach( Building building in b )
			building.SetMergeParent( this );
	}

	public void Remove( MeshFilter[] toRemove )
	{
		foreach( MeshFilter mf in toRemove )
			meshFilters.Remove( mf );

		CombineInstance[] combine = new CombineInstance[ meshFilters.Count ];

		for( int i = 0; i < combine.Length; i++ )
		{
			// Entries that now compare equal to null, such as destroyed sources, leave their
			// combine slot empty.
			if( meshFilters[ i ] != null )
			{
				combine[ i ].mesh = meshFilters[ i ].sharedMesh;
	            combine[ i ].transform = meshFilters[ i ].transform.localToWorldMatrix;
			}
		}

		myFilter.mesh.Clear();
		myFilter.mesh.CombineMeshes(combine);
	}

}
