namespace GenBLLayer
{
    /// <summary>
    /// Database security type definition
    /// </summary>
    public enum SecurityTypeEnum
    {
        /// <summary>
        /// Windows OS security
        /// </summary>
        WINDOWS_NT_SECURITY,
        /// <summary>
        /// SQL Server security
        /// </summary>
        SQLSERVER_SECURITY
    }
}
