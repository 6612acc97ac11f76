using System.Windows;


namespace TELRARA900UtilityTool.Mapping
{
    /// <summary>
    /// ListView united with FaceViewItem.
    /// </summary>
    class faceMappingItem : DependencyObject
    {
        // Declare the Face ListViewItem
        public int FaceNo
        {
            get { return (int)GetValue(FaceNoPropertyKey.DependencyProperty); }
            private set { SetValue(FaceNoPropertyKey, value); }
        }
        /// <summary>
        /// Read-only registration: only this class holds the key, so a binding can read FaceNo but
        /// never write it.
        /// </summary>
        static readonly DependencyPropertyKey FaceNoPropertyKey =
            DependencyProperty.RegisterReadOnly("FaceNo", typeof(int), typeof(faceMappingItem),
                new PropertyMetadata());

        public string Face
        {
            get { return (string)GetValue(FacePropertyKey.DependencyProperty); }
            private set { SetValue(FacePropertyKey, value); }
        }
        static readonly DependencyPropertyKey FacePropertyKey =
            DependencyProperty.RegisterReadOnly("Face", typeof(string), typeof(faceMappingItem),
                new PropertyMetadata());

        /// <summary>
        /// This is long, the same type FileAccess.fileCopy takes as a camera number.
        /// </summary>
        public long CamId
        {
            get { return (long)GetValue(CamIdPropertyKey.DependencyProperty); }
            private set { SetValue(CamIdPropertyKey, value); }
        }
        static readonly DependencyPropertyKey CamIdPropertyKey =
            DependencyProperty.RegisterReadOnly("CamId", typeof(long), typeof(faceMappingItem),
                new PropertyMetadata());

        public string Date
        {
            get { return (string)GetValue(DatePropertyKey.DependencyProperty); }
            private set { SetValue(DatePropertyKey, value); }
        }
        static readonly DependencyPropertyKey DatePropertyKey =
            DependencyProperty.RegisterReadOnly("Date", typeof(string), typeof(faceMappingItem),
                new PropertyMetadata());


        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="faceNo"></param>
        /// <param name="face"></param>
        /// <param name="camId"></param>
        /// <param name="date"></param>
        public faceMappingItem(int faceNo, string face, long camId, string date)
        {
            // The constructor is the only place values are set; an item stays fixed once it is
            // built.
            FaceNo = faceNo;
            Face = face;
            CamId = camId;
            Date = date;
        }
    }
}
