/*
 * Keeps the mesh collider's shape in step with the mesh filter. Start copies the filter's mesh
 * into the collider, and Update recopies it whenever the filter's current mesh differs from the
 * last one recorded.
 */
using UnityEngine;

public class ColliderMeshSetup : MonoBehaviour {
		
	private Mesh m_LastColliderMesh;
	
	private MeshFilter m_MeshFilter;
	private MeshCollider m_MeshCollider;

	// Use this for initialization
	void Start () {
		// get mesh filter
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter != null)
		{
			m_MeshFilter = meshFilter;
		}
		
		// get mesh collider
		MeshCollider meshCollider = GetComponent<MeshCollider>();
		if (meshCollider != null)
		{
			m_MeshCollider = meshCollider;
		}
		
		m_LastColliderMesh = m_MeshFilter.mesh;
		m_MeshCollider.sharedMesh = m_MeshFilter.mesh;		
	}
	
	// Update is called once per frame
	void Update () {
		if (m_LastColliderMesh != m_MeshFilter.mesh)
		{
			ChangeColliders();	
		}
	}
	
	void ChangeColliders()
	{
		// A recopy needs a previously recorded mesh and both components.
		if (m_LastColliderMesh != null && m_MeshCollider != null && m_MeshFilter != null)
		{
						
			print("Change colliders");
			m_LastColliderMesh = m_MeshFilter.mesh;
			m_MeshCollider.sharedMesh = m_MeshFilter.mesh;
		}
	}
}
