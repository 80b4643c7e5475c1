/*
 * Lists two user roles with explicit numeric values 0 and 1.
 */
namespace ServiceHandlers
{
    public enum UserRole
    {
        Admin = 0,
        Service = 1
    }
}
