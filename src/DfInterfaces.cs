/*
 * Declares contracts for control hosts, multi-part renderers, touch sources, virtual-scrolling
 * tiles, data binding, input reading and observable values, so callers can use them without the
 * concrete class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IDFControlHost
{
    /// <summary>
    /// The generic and Type overloads return the control they add, while the dfControl overload
    /// adds an existing child and returns nothing.
    /// </summary>
    T AddControl<T>() where T : dfControl;
    dfControl AddControl(Type controlType);
    void AddControl(dfControl child);
    dfControl AddPrefab(GameObject prefab);
}

public interface IDFMultiRender
{
    dfList<dfRenderData> RenderMultiple();
}

public interface IDFTouchInputSource
{
    int TouchCount { get; }
    IList<dfTouchInfo> Touches { get; }
    void Update();
    dfTouchInfo GetTouch(int index);
}

public interface IDFVirtualScrollingTile
{
    int VirtualScrollItemIndex { get; set; }
    void OnScrollPanelItemVirtualize(object backingListItem);
    dfPanel GetDfPanel();
}

public interface IDataBindingComponent
{
    bool IsBound { get; }
    void Bind();
    void Unbind();
}

public interface IInputAdapter
{
    bool GetKeyDown(KeyCode key);
    bool GetKeyUp(KeyCode key);
    float GetAxis(string axisName);
    Vector2 GetMousePosition();
    bool GetMouseButton(int button);
    bool GetMouseButtonDown(int button);
    bool GetMouseButtonUp(int button);
}

public interface IObservableValue
{
    object Value { get; }
    bool HasChanged { get; }
}
