/*
 * Defines a profile, with a Guid id, a name and a device, and a resolver that fills one in by ref.
 */
namespace Common.ProfileLib
{
    using Contract.Common;
    using System;

    public class Profile
    {
        public Guid ProfileId { get; set; }

        public string Name { get; set; }

        public Device Device { get; set; }
    }

    public interface IDataProfileResolver
    {
        int Id { get; }

        bool Get(ref Profile item);
    }
}
