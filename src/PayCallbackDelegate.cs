/// <summary>
/// Told the pay code and whether billing took the payment.
/// </summary>
public delegate void PayCallbackDelegate(string payCode, bool isSuccess);
