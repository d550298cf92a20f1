/*
 * Shared maximum lengths for workflow entity string properties; each numbered name holds the
 * number it shows.
 */
namespace SharedKernel.Workflow
{
    public static class PropertiesLengthFields
    {
        public const int Arabic_NameMaxLength = 150;
        public const int NameMaxLength = 150;
        public const int _150_ = 150;
        public const int _200_ = 200;
        public const int _500_ = 500;
    }
}
