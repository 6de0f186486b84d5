// Stand-in for the NGUI widgets the game uses: each keeps the value the scripts set; nothing is
// drawn. Clicks reach a widget's object as the "OnClick" message.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UISlider : MonoBehaviour {
	public float value;
}
