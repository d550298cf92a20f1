/*
 * Shared SQL column type name used for date-time properties.
 */
namespace SharedKernel.Global
{
    public static class PropertiesDataTypeSQL
    {
        public const string DataTypeDateTime = "datetime";
    }
}
