using UnityEngine;

/// <summary>
/// Places of the triangles inside the question card, around its centre (-527, 61).
/// A triangle is 135 x 69, so places are 150 apart across and 85 apart down.
/// </summary>
public class CardItemPosition : MonoBehaviour
{
	//Up to 4 triangles : 2 x 2 grid
	public Vector2[] posInCard4 = new Vector2[]
	{
		new Vector2(-602.0f, 103.5f), new Vector2(-452.0f, 103.5f),
		new Vector2(-602.0f, 18.5f), new Vector2(-452.0f, 18.5f)
	};

	//More than 4 triangles : 4 x 3 grid
	public Vector2[] posInCard10 = new Vector2[]
	{
		new Vector2(-752.0f, 146.0f), new Vector2(-602.0f, 146.0f), new Vector2(-452.0f, 146.0f), new Vector2(-302.0f, 146.0f),
		new Vector2(-752.0f, 61.0f), new Vector2(-602.0f, 61.0f), new Vector2(-452.0f, 61.0f), new Vector2(-302.0f, 61.0f),
		new Vector2(-752.0f, -24.0f), new Vector2(-602.0f, -24.0f), new Vector2(-452.0f, -24.0f), new Vector2(-302.0f, -24.0f)
	};
}
