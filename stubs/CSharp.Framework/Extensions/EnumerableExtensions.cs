// Stand-in for the CSharp.Framework library.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace CSharp.Framework.Extensions
{
    public static class EnumerableExtensions
    {
        public static StringCollection ToStringCollection(this IEnumerable<string> strings)
        {
            var collection = new StringCollection();
            collection.AddRange(strings.ToArray());
            return collection;
        }
    }
}
