using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A raycast target for UI input that draws nothing.
/// </summary>
public class NonDrawingGraphic : UnityEngine.UI.Graphic //screenswipe parent
{
	/// <summary>
	/// Empty overrides stop the rebuild, so no mesh is ever made.
	/// </summary>
	public override void SetMaterialDirty() { return; }
	public override void SetVerticesDirty() { return; }
	
	/// Probably not necessary since the chain of calls `Rebuild()`->`UpdateGeometry()`->`DoMeshGeneration()`->`OnPopulateMesh()` won't happen; so here really just as a fail-safe.
	protected override void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
}
