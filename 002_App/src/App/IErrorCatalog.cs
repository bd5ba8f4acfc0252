/*
 * Exposes a table of IErrorInfo entries keyed by integer code. The property has no setter.
 */
using System.Collections.Generic;

namespace App
{
    public interface IErrorCatalog
    {
        Dictionary<int, IErrorInfo> ErrorTable
        {
            get;
        }


    }
}
