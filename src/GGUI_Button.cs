/*
 * Forwards a pointer click to val.objparam, passing vv as its only argument.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GGUI_Button : GGUI, IPointerClickHandler
{
    public int vv;

    public void OnPointerClick (PointerEventData eventData)
    {
        val.objparam.Invoke(new object[] { vv });
    }
}
