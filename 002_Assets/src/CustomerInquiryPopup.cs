using UnityEngine;

/// <summary>
/// All behaviour comes from LPCommonPopup, and these callbacks are empty.
/// </summary>
public class CustomerInquiryPopup : LPCommonPopup
{
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
