/*
 * Tracks a single drag in progress. StartNewDrag stores the data, asks the subclass's GetDropType
 * to classify it and sets IsDragging. EndCurrentDrag resets all three to their defaults.
 * GetDraggingData is left to subclasses and is not called here.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Zendedex.UI.Components
{
    public abstract class DragDropHelper<TDragDataType> : Component
    {
        TDragDataType _dropType;

        public TDragDataType DropType
        {
            get { return _dropType; }
        }

        IDataObject _data;

        public IDataObject DraggingData
        {
            get { return _data; }
        }

        public abstract object GetDraggingData();

        public abstract TDragDataType GetDropType(IDataObject data);

        bool _isDragging;

        public bool IsDragging
        {
            get { return _isDragging; }
        }

        public void StartNewDrag(IDataObject data)
        {
            _data = data;

            // Runs after _data is stored, so GetDropType may read DraggingData.
            this._dropType = GetDropType(data);

            _isDragging = true;
        }
    
        public void EndCurrentDrag()
        {
            _data = null;

            _dropType = default(TDragDataType);

            _isDragging = false;
        }
    }
}
