namespace SurveillanceSystem.Types
{
    enum LocalFileType
    {
        /// <summary>
        /// 视频录像
        /// </summary>
        VideoRecord = 0, 

        /// <summary>
        /// 图片
        /// </summary>
        Picture = 1,

        /// <summary>
        /// 无
        /// </summary>
        None = 2
    }
}
