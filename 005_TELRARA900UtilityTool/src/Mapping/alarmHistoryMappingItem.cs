using System.Windows;


namespace TELRARA900UtilityTool.Mapping
{
    /// <summary>
    /// ListView united with AlarmHistoryViewItem.
    /// </summary>
    class alarmHistoryMappingItem : DependencyObject
    {
        // Declare the Alarm ListViewItem
        public int AlarmNo
        {
            // The getter reads through the key's DependencyProperty, which is the public,
            // read-only handle.
            get { return (int)GetValue(AlarmNoPropertyKey.DependencyProperty); }
            private set { SetValue(AlarmNoPropertyKey, value); }
        }
        /// <summary>
        /// Registered read-only: only this class holds the key, so a ListView binding can read
        /// these values but never write them. The same pattern applies to every property below.
        /// </summary>
        static readonly DependencyPropertyKey AlarmNoPropertyKey =
            DependencyProperty.RegisterReadOnly("AlarmNo", typeof(int), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());

        public string AlmFace
        {
            get { return (string)GetValue(AlmFacePropertyKey.DependencyProperty); }
            private set { SetValue(AlmFacePropertyKey, value); }
        }
        static readonly DependencyPropertyKey AlmFacePropertyKey =
            DependencyProperty.RegisterReadOnly("AlmFace", typeof(string), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());

        /// <summary>
        /// This is long, the same type as faceMappingItem.CamId and the camera number that
        /// FileAccess.fileNameConvert pads to three digits.
        /// </summary>
        public long CamNo
        {
            get { return (long)GetValue(CamNoPropertyKey.DependencyProperty); }
            private set { SetValue(CamNoPropertyKey, value); }
        }
        static readonly DependencyPropertyKey CamNoPropertyKey =
            DependencyProperty.RegisterReadOnly("CamNo", typeof(long), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());

        public string Date
        {
            get { return (string)GetValue(DatePropertyKey.DependencyProperty); }
            private set { SetValue(DatePropertyKey, value); }
        }
        static readonly DependencyPropertyKey DatePropertyKey =
            DependencyProperty.RegisterReadOnly("Date", typeof(string), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());

        public string DetectId
        {
            get { return (string)GetValue(DetectIdPropertyKey.DependencyProperty); }
            private set { SetValue(DetectIdPropertyKey, value); }
        }
        static readonly DependencyPropertyKey DetectIdPropertyKey =
            DependencyProperty.RegisterReadOnly("DetectId", typeof(string), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());

        /// <summary>
        /// Kept as text, so it is shown exactly as passed in, with no number formatting here.
        /// </summary>
        public string Score
        {
            get { return (string)GetValue(ScorePropertyKey.DependencyProperty); }
            private set { SetValue(ScorePropertyKey, value); }
        }
        static readonly DependencyPropertyKey ScorePropertyKey =
            DependencyProperty.RegisterReadOnly("Score", typeof(string), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());

        public string RegFace
        {
            get { return (string)GetValue(RegFacePropertyKey.DependencyProperty); }
            private set { SetValue(RegFacePropertyKey, value); }
        }
        static readonly DependencyPropertyKey RegFacePropertyKey =
            DependencyProperty.RegisterReadOnly("RegFace", typeof(string), typeof(alarmHistoryMappingItem),
                new PropertyMetadata());


        /// <summary>
        /// コンストラクター
        /// </summary>
        /// <param name="alarmNo"></param>
        /// <param name="almFace"></param>
        /// <param name="camNo"></param>
        /// <param name="date"></param>
        /// <param name="detectId"></param>
        /// <param name="score"></param>
        /// <param name="regFace"></param>
        public alarmHistoryMappingItem(int alarmNo, string almFace, long camNo, string date, string detectId, string score, string regFace)
        {
            // The constructor is the only place values are set, through the private setters. An
            // item never changes after it is built, so the list never has to pick up a later
            // change.
            AlarmNo = alarmNo;
            AlmFace = almFace;
            CamNo = camNo;
            Date = date;
            DetectId = detectId;
            Score = score;
            RegFace = regFace;
        }
    }
}
