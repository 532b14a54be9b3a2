// Stand-in for the appC Cloud ad SDK: not the SDK, and no ad network is reached. Turning on its Ad API gives an
// Ad whose cut-in writes a line.
using UnityEngine;

public class AppCCloud
{
	public enum API { Ad }

	public AdApi Ad { get; private set; }

	public AppCCloud SetMK_iOS(string mediaKey) { return this; }

	public AppCCloud On(API api)
	{
		if (api == API.Ad) Ad = new AdApi();
		return this;
	}

	public AppCCloud Start() { return this; }

	public class AdApi
	{
		public void ShowCutinView() { Engine.Log("appC Cloud: cut-in ad shown"); }
	}
}
