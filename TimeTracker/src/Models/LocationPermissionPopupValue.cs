/*
 * Popup answers numbered from 0, so NotAsked is the default.
 */
namespace TimeTracker.Models
{
    public enum LocationPermissionPopupValue
    {
        NotAsked,
        Enable,
        Later
    }
}
