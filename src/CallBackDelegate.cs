/// <summary>
/// Told whether the purchase went through.
/// </summary>
public delegate void CallBackDelegate(bool isSuccess);
