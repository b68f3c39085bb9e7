/*
 * Declares a public delegate type that takes no arguments and returns nothing.
 */
namespace Telnotro.Campfire {
    public delegate void UpdateProgressbarCallback();
}
