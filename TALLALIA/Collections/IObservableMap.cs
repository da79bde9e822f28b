/*
 * Dictionary with a MapChanged event; handlers get the map and key-typed change arguments.
 */
using System.Collections.Generic;

namespace TALLALIA.Collections {

  public delegate void MapChangedEventHandler<K, V>(IObservableMap<K, V> sender, MapChangedEventArgs<K> e);

  public interface IObservableMap<K, V> : IDictionary<K, V> {
    event MapChangedEventHandler<K, V> MapChanged;
  }

}
