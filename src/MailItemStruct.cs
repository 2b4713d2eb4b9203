using UnityEngine;

/// <summary>
/// A mail of the mail list. Only the type that OnMailRewardClickDelegate names is here so far; its
/// fields come with the server's result types.
/// </summary>
public class MailItemStruct
{
}
