using UnityEngine;

/// <summary>
/// Plain C# class rather than a MonoBehaviour, so it is created with new.
/// </summary>
public class PaymentManager {

	public PaymentManager () {}


}
