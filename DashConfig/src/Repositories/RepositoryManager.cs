/*
 * Creates one DatabaseContext from the given path and passes it to the settings, token and circuit
 * repositories, whose constructors set up their tables immediately.
 */
namespace DashConfig.Repositories
{
  using DashConfig.Data;

  public class RepositoryManager
  {
    public DatabaseContext Context { get; }
    public AppSettingsRepository Settings { get; }
    public UserTokenRepository UserToken { get; }
    public CircuitRepository Circuit { get; }

    public RepositoryManager(string dbPath)
    {
      Context = new DatabaseContext(dbPath);
      Settings = new AppSettingsRepository(Context);
      UserToken = new UserTokenRepository(Context);
      Circuit = new CircuitRepository(Context);
    }
  }
}
