/*
 * Keeps the player's map bookmarks in memory, keyed by grid cell, and mirrors each change to the
 * server through marker RPCs. The constructor loads the server's markers at once if the connection
 * is up and the state is initialized; otherwise it waits for the state-initialized notification.
 * Add, Remove and Update change the dictionary first, then fire the matching signal, then send the
 * RPC, so listeners see the new local state before the server call goes out. A cell holds at most
 * one bookmark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map.Objects;
using Map.Utils;
using BelneVo.Flibustiers.Client.Api.Lifetimes;
using BelneVo.Flibustiers.Common.Api;
using UnityTools.Threading;
using Utils;
using Utils.Storage;
using Void = BelneVo.Flibustiers.Common.Api.Void;

namespace Map.Managers
{
    public class MapBookmarkManager : IDisposable
    {
        private static readonly string PersistanceKey = typeof(MapBookmarkManager).Name + ".bookmarks";

        private readonly MapContext _context;
        // cell point to bookmark
        private readonly Dictionary<Point, Bookmark> _map;

        private readonly Signal<Bookmark> _onAdded;
        private readonly Signal<Point> _onRemoved;
        private readonly Signal<Bookmark> _onUpdated;
        private readonly StorageManager _storageManager;

        public MapBookmarkManager(MapContext context)
        {
            _context = context;
            _map = new Dictionary<Point, Bookmark>();
            _onAdded = new Signal<Bookmark>(context.Lifetime);
            _onRemoved = new Signal<Point>(context.Lifetime);
            _onUpdated = new Signal<Bookmark>(context.Lifetime);
            _storageManager = context.GameProvider.StorageManager;

            if (!context.GameProvider.ConnectionProvider.Connected ||
                !context.GameProvider.StateProvider.Initialized)
            {
                // Loading waits for the state-initialized notification, which is tied to the
                // context lifetime, so no markers are requested while disconnected or
                // uninitialized.
                context.GameProvider.StateProvider.SubscribeOnInitialized(context.Lifetime, InitializeMarkers);
            }
            else
            {
                InitializeMarkers();
            }
        }

        private void InitializeMarkers()
        {
            _context.GameProvider.Rpc.GetMarkers(Void.Instance)
                    .Then(data =>
                    {
                        // A null response leaves the map empty. Each loaded marker goes through
                        // Add, so subscribers are told about it and a SetMarker call is also sent
                        // for it.
                        if (data != null)
                        {
                            foreach (var item in data.Markers)
                            {
                                Add(new Bookmark()
                                {
                                    Cell = (Point)item.Location, 
                                    Index = item.Type, 
                                    Comment = item.Comment
                                });
                            }
                        }
                    });

            // Dispose is attached to the context lifetime here, once for each call of this method,
            // rather than in the constructor.
            _context.Lifetime.AddAction(Dispose);
        }

        public void SubscribeOnAdded(Lifetime lifetime, Action<Bookmark> listener)
        {
            _onAdded.Subscribe(lifetime, listener);
        }

        public void SubscribeOnRemoved(Lifetime lifetime, Action<Point> listener)
        {
            _onRemoved.Subscribe(lifetime, listener);
        }

        public void SubscribeOnUpdate(Lifetime lifetime, Action<Bookmark> listener)
        {
            _onUpdated.Subscribe(lifetime, listener);
        }

        public void Add(Bookmark bookmark)
        {
            // Dictionary.Add throws ArgumentException when the cell already holds a bookmark, so
            // callers that may overwrite a bookmark should use Update.
            _map.Add(bookmark.Cell, bookmark);
            _onAdded.Fire(bookmark);
            SetToStorage(bookmark);
        }

        public void Remove(Point cell)
        {
            // Only an existing bookmark triggers the removed signal and the DeleteMarker call.
            // Removing an empty cell does nothing.
            if (_map.Remove(cell))
            {
                _onRemoved.Fire(cell);
                DeleteFromStorage(cell);
            }
        }

        public void Update(Bookmark bookmark)
        {
            // An existing cell is replaced, announced as an update, and rewritten on the server by
            // deleting and then setting the marker. An unknown cell goes to Add and fires the
            // added signal instead.
            if (_map.TryGetValue(bookmark.Cell, out Bookmark value))
            {
                _map[bookmark.Cell] = bookmark;
                _onUpdated.Fire(bookmark);

                DeleteFromStorage(bookmark.Cell);
                SetToStorage(bookmark);
            }
            else
            {
                Add(bookmark);
            }
        }

        public Bookmark Get(Point cell)
        {
            _map.TryGetValue(cell, out Bookmark v);
            return v;
        }

        /// <summary>
        /// Appends to the supplied list without clearing it, so a caller can reuse one buffer but
        /// must clear it between calls. Order follows the dictionary's enumeration.
        /// </summary>
        public List<Bookmark> GetArea(MapViewport viewport, List<Bookmark> result = null)
        {
            if (result == null)
                result = new List<Bookmark>();

            foreach (Bookmark bookmark in _map.Values)
            {
                if (viewport.Contains(bookmark.Cell))
                    result.Add(bookmark);
            }

            return result;
        }
        
        public List<Bookmark> GetCollection(List<Bookmark> result = null)
        {
            if (result == null)
                result = new List<Bookmark>();

            // Like GetArea, this appends every bookmark after whatever the list already holds.
            result.AddRange(_map.Values);

            return result;
        }

        #region IStorageManagement

        public void Dispose()
        {
            // Clears local state only: no removed signals fire and no server markers are deleted.
            _map.Clear();
        }

        #endregion

        #region Persistance

        private void SetToStorage(Bookmark bookmark)
        {
            // The bookmark's Index is sent as the marker Type, the reverse of how
            // InitializeMarkers maps Type to Index.
            _context.GameProvider.Rpc.SetMarker(new KingdomMarkerRequest()
            {
                Location = new KingdomLocation(bookmark.Cell.x, bookmark.Cell.y),
                Comment = bookmark.Comment,
                Type = bookmark.Index
            });
        }

        private void DeleteFromStorage(Point cell)
        {
            _context.GameProvider.Rpc.DeleteMarker(new KingdomLocation(cell.x, cell.y));
        }

        #endregion
    }
}
