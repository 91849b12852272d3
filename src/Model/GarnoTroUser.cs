/*
 * Company and user ids of a logged-in user, settable only at initialization.
 */
namespace zenvoRia.Common.Model;

public class GarnoTroUser
{
    public string CompanyId { get; init; }
    public string UserId { get; init; }
}
