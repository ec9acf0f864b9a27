/*
 * Resolves one instance of a requested type, or a list of its instances.
 */
using System.Collections.Generic;

namespace WelbeLio.App
{
    public interface IApplicationService
    {
        T GetInstanceOf<T>();
        List<T> GetManyInstancesOf<T>();
    }
}
