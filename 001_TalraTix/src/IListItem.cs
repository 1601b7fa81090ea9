/*
 * Small, separate contracts: list entries with an index and labels, CSV records exposing fields, a
 * uint mapping with an out-of-range flag, a From/To time span, and a holder for a
 * CancellationTokenSource and the last Task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalraTix
{
    public interface IListItem
    {
        int IX { get; }
        string ListLabel { get; }
        string TitleLabel { get; }
    }

    public interface ICsvRec
    {
        CsvRec.Field[] Fields { get; }
    }

    public interface IMapBits
    {
        uint GetMap(uint val, bool ignoreOutOfRange = false);
    }

    public interface ITimeRange
    {
        TimeSpan From { get; }
        TimeSpan To { get; }
    }

    public interface ITask
    {
        CancellationTokenSource cts { get; set; }
        Task LastTask { get; set; }
    }
}
