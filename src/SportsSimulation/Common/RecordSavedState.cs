/*
 * Holds what is recorded for one GameObject (its record list, whether children are included, a
 * replay instance and cached child transforms) and drops those references once, on Dispose or
 * finalization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SportsSimulation.Common
{
    public class RecordSavedState : IDisposable
    {
        public RecordSavedState(GameObject _gameObject, List<RecordObject> _recordDataList, bool _isRecordChilds)
        {
            gameObject = _gameObject;
            recordDataList = _recordDataList;
            isRecordChilds = _isRecordChilds;
            // A null list becomes an empty one, so code reading recordDataList can iterate it
            // without a null check until Dispose sets it to null.
            recordDataList = recordDataList ?? new List<RecordObject>();
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, this stops the finalizer from calling Dispose(false)
            // again.
            GC.SuppressFinalize(this);
        }

        // このクラスがDisposeされなかった時に回収する為に必要
        ~RecordSavedState()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // 既に呼ばれているかどうかを記録するフラグ
            if (_disposed) return;

            // 管理リソースの解放
            if (disposing)
            {
            }
            // These references are cleared on both the Dispose and finalizer paths, since the
            // disposing branch above does nothing.
            gameObject = null;
            replayInstance = null;
            recordDataList = null;
            childTransformsCache = null;

            // フラグに解放を終えた事を記録
            _disposed = true;
        }
        public GameObject gameObject;
        public GameObject replayInstance;
        public bool isRecordChilds;
        public List<RecordObject> recordDataList;
        public Transform[] childTransformsCache;
        bool _disposed = false; // Dispose()を実行したかのフラグ
    }
}
