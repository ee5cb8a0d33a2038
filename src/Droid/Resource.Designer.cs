#pragma warning disable 1591

namespace BraroDex.Droid {
	
	
	/// <summary>
	///  Fallback class to extract string constants when XML Tools is not installed
	///  This will not be used if XML Tools is installed - see Resources\Resource.tt for implementation
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.BuildTools.PrepTasks", "1.0.0.0")]
	public partial class Resource {
	}
}
