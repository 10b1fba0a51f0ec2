using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Parse
{
	// get_android_ad: the DataInfo, and the ad networks' order and smart more apps into VGLib; an empty answer gives null
	public DataInfo GetFullScreen(string text)
	{
		JObject answer = JsonConvert.DeserializeObject<JObject>(text);
		if (answer == null) return null;
		VGLib.vgLib.lstBanner.AddRange(answer["banner"].ToObject<List<AdShow>>());
		VGLib.vgLib.lstFullScreen.AddRange(answer["fullScreen"].ToObject<List<AdShow>>());
		VGLib.vgLib.smartMoreApps.AddRange(answer["smartMoreApps"].ToObject<List<SmartMoreApp>>());
		return answer.ToObject<DataInfo>();
	}

	public List<MoreVo> GetMoreApp(string text)
	{
		return JsonConvert.DeserializeObject<List<MoreVo>>(text);
	}

	public string GetRateUrl(string text)
	{
		return (string)JObject.Parse(text)["url"];
	}
}
