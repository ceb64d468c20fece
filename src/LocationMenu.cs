/*
 * Background view for the selected location. It sets eight layer images from the location's
 * sprites and keeps one instance of the location's installation prefab under a container. When a
 * location is selected it redraws the layers and replaces the installation. On game start or
 * restart it starts every parallax layer and hides the installation; on finish or exit it stops
 * them and shows the installation again.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LocationMenu : Menu
{
    [SerializeField]
    private Image sky;
    
    [SerializeField]
    private Image cloud;
    
    [SerializeField]
    private Image background;
    
    [SerializeField]
    private Image foreground;
    
    [SerializeField]
    private Image glow;
    
    [SerializeField]
    private Image ground;
    
    [SerializeField]
    private Image moon;
    
    [SerializeField]
    private Image halo;

    [SerializeField]
    private Parallax[] parallax;
    
    [SerializeField]
    private RectTransform installationContainer;
    
    /// <summary>
    /// Instance created from the current location's installation prefab; it is replaced whenever
    /// the location changes.
    /// </summary>
    private InstallationView installation;
    
	[Inject]
    public ILocationData LocationData { get; set; }

    [Inject]
    public ILocationListener LocationListener { get; set; }
    
	[Inject]
    public IGameListener GameListener { get; set; }
	
    public override MenuState State
    {
        get { return MenuState.Location; }
    }

	[PostConstruct]
	public void PostConstruct()
	{
	    Load();
		Listen();
	}

	/// <summary>
	/// Runs the same steps as OnSelectLocation, so the saved location is drawn before any select
	/// event arrives.
	/// </summary>
	private void Load()
	{
		DisplayInfo();
        RemoveInstallation();
        CreateInstallation();
	}

    private void Listen()
    {
        LocationListener.onSelect += OnSelectLocation;

        GameListener.onStart += OnStartGame;
        GameListener.onFinish += OnFinishGame;
        GameListener.onExit += OnExitGame;
		GameListener.onRestart += OnRestartGame;
    }
    
    private void OnSelectLocation()
	{
		DisplayInfo();
        RemoveInstallation();
        CreateInstallation();
	}
	
	private void OnStartGame()
	{
		StartParallax();
        HideInstallation();
	}
	
	private void OnFinishGame()
	{
		StopParallax();
        ShowInstallation();
	}
	
	private void OnExitGame()
	{
		StopParallax();
        ShowInstallation();
	}

    private void OnRestartGame()
	{
		StartParallax();
        HideInstallation();
	}

	private void DisplayInfo()
	{
        string locationID = LocationData.GetLocationID();

        Sprite sky = LocationData.GetSky(locationID);
		Sprite cloud = LocationData.GetCloud(locationID);
        Sprite background = LocationData.GetBackground(locationID);
        Sprite foreground = LocationData.GetForeground(locationID);
        Sprite glow = LocationData.GetGlow(locationID);
        Sprite ground = LocationData.GetGround(locationID);
        Sprite moon = LocationData.GetMoon(locationID);
        Sprite halo = LocationData.GetHalo(locationID);

        this.sky.sprite = sky;
        this.cloud.sprite = cloud;
		this.background.sprite = background;
        this.foreground.sprite = foreground;
        this.glow.sprite = glow;
        this.ground.sprite = ground;
        this.moon.sprite = moon;
        this.halo.sprite = halo;
    }

	/// <summary>
	/// Parenting with worldPositionStays set to false keeps the prefab's local layout relative to
	/// the container instead of preserving its world position.
	/// </summary>
	private void CreateInstallation()
	{
		string locationID = LocationData.GetLocationID();
		InstallationView installationPrefab = LocationData.GetInstallation(locationID);
		
		installation = Instantiate(installationPrefab);
		installation.transform.SetParent(installationContainer, false);
	}
	
	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the old and new installations both exist
	/// until then.
	/// </summary>
	private void RemoveInstallation()
	{
	    if (installation != null)
        {
            Destroy(installation.gameObject);
        }
	}

	/// <summary>
	/// Starts every parallax layer in the serialized array; an empty array does nothing.
	/// </summary>
	private void StartParallax()
	{
		int length = parallax.Length;

        for (int i = 0; i < length; i++)
        {
            parallax[i].StartParallax();
        }
	}
	
	private void StopParallax()
	{
		int length = parallax.Length;

        for (int i = 0; i < length; i++)
        {
            parallax[i].StopParallax();
        }
	}
	
	private void ShowInstallation()
	{
	    installation.ShowInstallation();
	}
	
	private void HideInstallation()
	{
	    installation.HideInstallation();
	}
}
