// Stand-in: host framework namespaces that plug-in files import without using anything from them.
// Each needs one type to exist.
namespace FeatureGenerics.ViewModel.Resources { internal static class Placeholder { } }
namespace FeatureGenerics.Scripts.Device { internal static class Placeholder { } }
namespace FeatureGenerics.Scripts.Commands { internal static class Placeholder { } }
namespace FeatureGenerics.Interface { internal static class Placeholder { } }
namespace FeatureGenerics.FeatureInterface { internal static class Placeholder { } }
namespace FeatureGenerics.Validator { internal static class Placeholder { } }
namespace FeatureGenerics.Validator.ViewModelValidator { internal static class Placeholder { } }
namespace FeatureGenerics.Data { internal static class Placeholder { } }
namespace FeatureGenerics.Model { internal static class Placeholder { } }
namespace FeatureGenerics.ModelPropertyChange { internal static class Placeholder { } }
namespace FeatureGenerics.FeatureGenericProperties { internal static class Placeholder { } }
namespace Utility.Types.HelperClasses { internal static class Placeholder { } }
namespace Utility.Property { internal static class Placeholder { } }
namespace Utility.Property.Tree { internal static class Placeholder { } }
namespace Utility.Conversion { internal static class Placeholder { } }
namespace Utility.Configurations { internal static class Placeholder { } }
namespace Utility.XmlFormatter { internal static class Placeholder { } }
namespace Property.Tree.Formatter { internal static class Placeholder { } }
