/*
 * Reasons a login can fail, each tagged with a MetricsName attribute text. UserNotFound is tagged
 * registration, so a tag need not mirror its member name.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Authentication.Core.Errors
{
	public enum LoginErrorReason 
	{
		[MetricsName("with_password")] 
		UserHasPassword,
		[MetricsName("registration")] 
		UserNotFound,
		[MetricsName("")] 
		InvalidPassword,
		[MetricsName("")] 
		UnhandledError,
		[MetricsName("without_password")] 
		UserHasNoPassword
	}
}
