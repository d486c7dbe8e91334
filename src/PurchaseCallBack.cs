/// <summary>
/// Callback taking no arguments and returning nothing, for purchase notices.
/// </summary>
public delegate void PurchaseCallBack ();
