using UnityEngine;

[ExecuteInEditMode]
public class SortingOrderUpdate : MonoBehaviour
{
	public float SortingOrder;
	
	
	public int z;
	
	private Renderer cachedRenderer;

    // Run when the script is loaded
    void Start()
    {
        // Get info
        this.cachedRenderer = this.renderer;
        
        // If we are missing something, nuke the script.
        if (!this.cachedRenderer)
        {
            Destroy(this);
            return;
        }
    }

    // Run every frame
    void Update()
    {
        // Add z-order
        this.cachedRenderer.sortingOrder = (int)this.SortingOrder + z;
    }
}
