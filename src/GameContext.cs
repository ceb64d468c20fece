/*
 * Wires the StrangeIoC context: mapBindings maps each service interface to its controller.
 * Chaining Bind for a controller's Data, Command and Listener interfaces before a single To makes
 * all three resolve to one instance. A change made through the command side is therefore what the
 * data and listener sides report. Controllers receive these instances through their Inject
 * properties. Their PostConstruct methods then load the saved models.
 */
using strange.extensions.context.impl;
using UnityEngine;

/// <summary>
/// Binds each controller once, as a singleton, under its Data, Command and Listener interfaces.
/// </summary>
public class GameContext : MVCSContext
{
	/// <summary>
	/// autoStartup is passed on to MVCSContext, which decides whether startup runs now.
	/// </summary>
	public GameContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
	{
	}

	protected override void mapBindings()
	{
		// Save and stats each have a single interface; controllers inject ISaveCommand to persist
		// their models.
		injectionBinder.Bind<ISaveCommand>().To<SaveController>().ToSingleton();
		injectionBinder.Bind<IStatsCommand>().To<StatsController>().ToSingleton();
		injectionBinder.Bind<IConfigData>().Bind<IConfigCommand>().Bind<IConfigListener>().To<ConfigController>().ToSingleton();
		injectionBinder.Bind<IMenuData>().Bind<IMenuCommand>().Bind<IMenuListener>().To<MenuController>().ToSingleton();
		injectionBinder.Bind<IGameData>().Bind<IGameCommand>().Bind<IGameListener>().To<GameController>().ToSingleton();
		injectionBinder.Bind<IPlayerData>().Bind<IPlayerCommand>().Bind<IPlayerListener>().To<PlayerController>().ToSingleton();
		// CharacterController injects the config, save, purchase and location services bound here,
		// and is itself resolved for ICharacterData, ICharacterCommand and ICharacterListener.
		injectionBinder.Bind<ICharacterData>().Bind<ICharacterCommand>().Bind<ICharacterListener>().To<CharacterController>().ToSingleton();
		injectionBinder.Bind<ILocationData>().Bind<ILocationCommand>().Bind<ILocationListener>().To<LocationController>().ToSingleton();
		injectionBinder.Bind<ISoundData>().Bind<ISoundCommand>().Bind<ISoundListener>().To<SoundController>().ToSingleton();
		injectionBinder.Bind<IMusicData>().Bind<IMusicCommand>().Bind<IMusicListener>().To<MusicController>().ToSingleton();
		injectionBinder.Bind<IShareData>().Bind<IShareCommand>().Bind<IShareListener>().To<ShareController>().ToSingleton();
		injectionBinder.Bind<ISocialData>().Bind<ISocialCommand>().Bind<ISocialListener>().To<SocialController>().ToSingleton();
		injectionBinder.Bind<IGiftData>().Bind<IGiftCommand>().Bind<IGiftListener>().To<GiftController>().ToSingleton();
		injectionBinder.Bind<IBonusData>().Bind<IBonusCommand>().Bind<IBonusListener>().To<BonusController>().ToSingleton();
		injectionBinder.Bind<IPrizeData>().Bind<IPrizeCommand>().Bind<IPrizeListener>().To<PrizeController>().ToSingleton();
		injectionBinder.Bind<IPurchaseData>().Bind<IPurchaseCommand>().Bind<IPurchaseListener>().To<PurchaseController>().ToSingleton();
		injectionBinder.Bind<IAdvertismentData>().Bind<IAdvertismentCommand>().Bind<IAdvertismentListener>().To<AdvertismentController>().ToSingleton();
		injectionBinder.Bind<INotificationData>().Bind<INotificationCommand>().Bind<INotificationListener>().To<NotificationController>().ToSingleton();
	}
}
