using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class GGUI_Bar : GGUI {

    Slider slider;

	// Use this for initialization
	public override void Start () {
        base.Start();
        slider = GetComponent<Slider>();
        if (val == null)
        {
            Destroy(this);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Destroy in Start waits for the end of the frame, so this frame's Update still comes.
        if (val == null)
            return;
        // The bound value must be a boxed float; unboxing any other type throws.
        slider.value = (float)val.obj();
	}
}
