/*
 * Holds SQL Server connection settings, builds an ADO.NET connection string from them, and checks
 * that string by opening a connection. The security type chooses between a trusted Windows login
 * and a user id with password. The two-argument and four-argument constructors set the type to
 * match their arguments, and the properties can change any part before GetConnectionString or
 * TestConnection runs.
 */
using System.Data.SqlClient;

namespace GenBLLayer{
  public class DatabaseConfiguration {
    private string _server;
    private string _database;
    private string _userId;
    private string _password;
    private SecurityTypeEnum _securityType;
    
    public DatabaseConfiguration() {
      _server = string.Empty;
      _database = string.Empty;
      _userId = string.Empty;
      _password = string.Empty;
      _securityType = SecurityTypeEnum.WINDOWS_NT_SECURITY;
    }
    
    /// <summary>
    /// UserId and Password stay null here; the Windows security string does not use them.
    /// </summary>
    public DatabaseConfiguration(string server, string database) {
      _server = server;
      _database = database;
      _securityType = SecurityTypeEnum.WINDOWS_NT_SECURITY;
    }
    
    public DatabaseConfiguration(string server, string database, string userId, string password) {
      _server = server;
      _database = database;
      _userId = userId;
      _password = password;
      _securityType = SecurityTypeEnum.SQLSERVER_SECURITY;
    }
    
    /// <summary>
    /// The builder quotes each value, so a ';' or '=' in a password stays part of it. For example,
    /// server S and database D with Windows security give
    /// "Data Source=S;Initial Catalog=D;Integrated Security=True". A security type not
    /// handled in the switch returns an empty string.
    /// </summary>
    public string GetConnectionString() {
      string tmpConS = string.Empty;
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
      
      switch(_securityType) {
        case SecurityTypeEnum.WINDOWS_NT_SECURITY:
          builder["server"] = _server;
          builder["database"] = _database;
          builder["Trusted_Connection"] = true;
          tmpConS = builder.ConnectionString;
          break;
        case SecurityTypeEnum.SQLSERVER_SECURITY:
          builder["server"] = _server;
          builder["database"] = _database;
          builder["user id"] = _userId;
          builder["password"] = _password;
          tmpConS = builder.ConnectionString;
          break;
      }
      return tmpConS;
    }
    
    /// <summary>
    /// Returns true only if Open succeeds. Any exception, such as a bad string or an unreachable
    /// server, gives false with no detail.
    /// </summary>
    public bool TestConnection() {
      SqlConnection sqlConnection;
      try {
        sqlConnection = new System.Data.SqlClient.SqlConnection(GetConnectionString());
        sqlConnection.Open();
        sqlConnection.Close();

        return true;
      }
      catch {}
      return false;
    }

    public string Server {
      get {
        return _server;
      }
      set {
        _server = value;
      }
    }
    
    public string Database {
      get {
        return _database;
      }
      set {
        _database = value;
      }
    }
    
    public string UserId {
      get {
        return _userId;
      }
      set {
        _userId = value;
      }
    }
    
    public string Password {
      get {
        return _password;
      }
      set {
        _password = value;
      }
    }
    
    public SecurityTypeEnum SecurityType {
      get {
        return _securityType;
      }
      set {
        _securityType = value;
      }
    }
  }
}
