/*
 * PostConstruct loads a StatsModel saved under "StatsModel", creating and saving a fresh one when
 * none exists. AppsFlyerData parses the JSON with System.Text.Json, copies the campaign and
 * media_source strings into the model, and saves it. PurchaseAttempt sends a rich event with type
 * and purchase_id values and leaves the model alone.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Keeps the install's attribution and reports purchase attempts to AppsFlyer.
/// </summary>
public class StatsController : IStatsCommand
{
	private const string StatsModel = "StatsModel";

	private StatsModel statsModel;

	[Inject]
	public ISaveCommand SaveCommand { get; set; }

	/// <summary>
	/// Takes the conversion data's JSON as the SDK delivers it.
	/// </summary>
	public void AppsFlyerData(string json)
	{
		// JsonDocument.Parse throws on malformed JSON, so nothing is saved in that case; the using
		// block releases the document's pooled memory.
		using (JsonDocument document = JsonDocument.Parse(json))
		{
			statsModel.campaign = GetString(document.RootElement, "campaign");
			statsModel.mediaSource = GetString(document.RootElement, "media_source");
		}

		Save();
	}

	public void PurchaseAttempt(string name, string type, string purchaseID)
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		values["type"] = type;
		values["purchase_id"] = purchaseID;

		AppsFlyer.trackRichEvent(name, values);
	}

	[PostConstruct]
	public void PostConstruct()
	{
		Load();
	}

	private void Load()
	{
		bool loaded = SaveCommand.Load(StatsModel, out statsModel);

		if (!loaded)
		{
			statsModel = new StatsModel();
			Save();
		}
	}

	private void Save()
	{
		SaveCommand.Save(StatsModel, statsModel);
	}

	private string GetString(JsonElement root, string name)
	{
		JsonElement element;

		// A non-object root, a missing property or a non-string value all give null. For example,
		// {"campaign": 5} stores a null campaign and overwrites an earlier one.
		if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty(name, out element))
		{
			if (element.ValueKind == JsonValueKind.String)
			{
				return element.GetString();
			}
		}

		return null;
	}
}
