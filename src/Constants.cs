using UnityEngine;

/// <summary>
/// Shared compile-time values; a change here only takes effect for code rebuilt against it.
/// </summary>
static class Constants
{
    // The fire time
    public const float fireTime = 1.5f;
}
