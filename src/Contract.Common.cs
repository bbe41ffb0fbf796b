/*
 * Defines a device known by its product id, and a feature with a numeric id and a name.
 */
namespace Contract.Common
{
    public class Device
    {
        public int Product_ID { get; set; }
    }

    public class Feature
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
