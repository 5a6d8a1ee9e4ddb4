/*
 * Serializable car data holding only its price in coins.
 */
namespace CarDerby2017
{
    [System.Serializable]
    public class VehicleStats
    {
        public int price;
    }
}
