// Stand-in for the dfControl GUI asset, which can't be had: empty types, only those that
// src/DfEventHandlers.cs and src/DfInterfaces.cs name. Nothing implements those interfaces.
using System;

public class dfEventCategoryAttribute : Attribute { public dfEventCategoryAttribute(string category) { } }
public class dfControl { }
public class dfPanel : dfControl { }
public class dfTouchEventArgs { }
public class dfDragEventArgs { }
public class dfFocusEventArgs { }
public class dfKeyEventArgs { }
public class dfMouseEventArgs { }
public class dfTweenPlayableBase { }
public class dfGestureBase { }
public class dfList<T> { }
public class dfRenderData { }
public class dfTouchInfo { }
