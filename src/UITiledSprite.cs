using UnityEngine;

[ExecuteInEditMode]

/// <summary>
/// Tiled sprite inherits from a sliced sprite in order to get support for 9-slicing.
/// </summary>

public class UITiledSprite : UISlicedSprite {

	/// <summary>
	/// Only the reported type differs from the sliced base, so border settings still apply.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}
