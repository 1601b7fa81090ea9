/*
 * Lists how a contact is filed. EnumUtil.ParseFileAsMapping writes each member's name as the
 * request text, so renaming a member changes what is sent.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// How a contact is filed.
	/// </summary>
	public enum FileAsMapping
	{
		None,
		LastCommaFirst,
		FirstSpaceLast,
		Company,
		LastCommaFirstCompany,
		CompanyLastFirst,
		LastFirst,
		LastFirstCompany,
		CompanyLastCommaFirst,
		LastFirstSuffix,
		LastSpaceFirstCompany,
		CompanyLastSpaceFirst,
		LastSpaceFirst,
		DisplayName,
		FirstName,
		LastFirstMiddleSuffix,
		LastName,
		Empty
	}
}
