namespace Models.Workflow.ProcessDALTATO
{
    /// <summary>
    /// Names the background service to run.
    /// </summary>
    public class DALTATOServicesDto
    {
        public string ServiceName { get; set; }
    }
}
