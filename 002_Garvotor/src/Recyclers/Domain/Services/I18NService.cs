/*
 * Declares localized text sources for yesterday and today labels, unread-message counts in
 * singular or plural form, and formatted dates.
 */
using System;
namespace Recyclers.Domain.Services
{
    public interface I18NService
    {
        string GetYesterday();
        string GetToday();
        string GetUnreadMessagesSingular();
        string GetUnreadMessagesPlural(string count);
        string GetDateFormatted(DateTime date);
    }
}
