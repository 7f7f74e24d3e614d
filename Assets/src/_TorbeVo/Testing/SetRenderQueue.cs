using UnityEngine;

/// <summary>
/// Changes a given shaders render queue.
/// </summary>
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
  /// <summary>
  /// 3000 is Unity's Transparent queue.
  /// </summary>
  [SerializeField] protected int[] m_queues = new int[]{3000};

	protected void Awake() {
		// sharedMaterials changes every renderer using these materials.
		Material[] materials = renderer.sharedMaterials;
    
		// Queues pair with materials by index. Extras on either side are left unchanged.
		for(int q=0; q<materials.Length && q<m_queues.Length; q++) 
      materials[q].renderQueue = m_queues[q];
  }
}
