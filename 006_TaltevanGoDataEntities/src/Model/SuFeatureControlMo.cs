/*
 * Static feature switches; both properties are hard-coded to return false.
 */
namespace Taltevan.GoData.Entities.Model
{
    public class SuFeatureControlMo
    {
        public static bool EnableTestProgressFeature => false;

        public static bool EnableUserControlFeature => false;
    }
}
