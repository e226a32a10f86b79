namespace MauiWFS8 {
    public partial class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
    }
}
