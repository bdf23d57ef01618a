/*
 * Position of an answer option, first to fourth.
 */
namespace Garvotor.Sylania.Shared.Core
{
	public enum AnswerOrdinal
	{
		First,
		Second,
		Third,
		Fourth
	}
}
