/*
 * Defines the text "Unknown" as a shared placeholder for missing values.
 */
namespace Brarelia.Client.Constants;

public struct ValueKeys
{
    public const string MissingValue = "Unknown";
}
