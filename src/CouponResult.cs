/// <summary>Outcome of CouponManager.Use.</summary>
public enum CouponResult
{
	/// <summary>
	/// As the first member, this has the value 0, the default of an unset result.
	/// </summary>
	CouponSuccess,
	CouponSuccessAlready,
	CouponErrorDate,
	CouponErrorNumber,
	PleaseCheckInternet,
}
