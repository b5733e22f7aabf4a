/*
 * Regions a caller may choose, each matched to a MapPoint region.
 */
namespace MapPointInterface {
    public enum MapRegion {
        NorthAmerica = 1
        ,Europe = 2
    }
}
