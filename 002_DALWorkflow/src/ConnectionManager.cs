namespace DAL.Workflow
{
    /// <summary>
    /// The Branch (workflow) and Payroll connection strings, set by the start.
    /// </summary>
    public static class ConnectionManager
    {
        public static string BranchConnectionString { get; set; }
        public static string PayrollConnectionString { get; set; }
    }
}
