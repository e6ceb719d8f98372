/*
 * An empty class that has no members and no behaviour.
 */
namespace VoyagerTranslation
{
    public class CorruptDataCleanUp
    {
    }
}
