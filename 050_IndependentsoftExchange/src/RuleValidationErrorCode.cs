/*
 * Names the reasons a mailbox rule can fail validation, such as missing parameters, bad ranges,
 * duplicates or unknown folders and recipients.
 */
namespace Independentsoft.Exchange
{
	/// <summary>
	/// Why a rule is invalid.
	/// </summary>
	public enum RuleValidationErrorCode
	{
		/// <summary>
		/// Members take their default numbers in declared order, so inserting one shifts all later
		/// values.
		/// </summary>
		ADOperationFailure,
		ConnectedAccountNotFound,
		CreateWithRuleId,
		EmptyValueFound,
		DuplicatedPriority,
		DuplicatedOperationOnTheSameRule,
		FolderDoesNotExist,
		InvalidAddress,
		InvalidDateRange,
		InvalidFolderId,
		InvalidSizeRange,
		InvalidValue,
		MessageClassificationNotFound,
		MissingAction,
		MissingParameter,
		MissingRangeValue,
		NotSettable,
		RecipientDoesNotExist,
		RuleNotFound,
		SizeLessThanZero,
		StringValueTooBig,
		UnsupportedAddress,
		UnexpectedError,
		UnsupportedRule
	}
}
