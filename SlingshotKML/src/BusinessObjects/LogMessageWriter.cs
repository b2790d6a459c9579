/*
 * Defines a callback signature for writing tagged log messages.
 */
namespace Slingshot.KML
{
    public delegate void LogMessageWriter(string tag, string message);
}
