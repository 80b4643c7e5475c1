/*
 * Empty public class with no members, state or behavior.
 */
namespace ServiceHandlers
{
    public class SessionStub {}
}
