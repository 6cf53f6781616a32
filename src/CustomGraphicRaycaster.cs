/*
 * Graphic raycaster whose sort order priority comes from the inspector-set _priority value.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomGraphicRaycaster : GraphicRaycaster {

    public int _priority;

    public override int sortOrderPriority
    {
        get { return this._priority; }
    }
}
