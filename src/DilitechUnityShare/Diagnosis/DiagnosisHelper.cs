namespace DilitechUnityShare.Diagnosis
{
    /// <summary>
    /// Keeps the outcome of the last diagnosis upload and logs it.
    /// </summary>
    public class DiagnosisHelper
    {
        public static DiagnosisHelper Instance { get; } = new DiagnosisHelper();

        public UploadAppDiagnosisResponse LastResult { get; private set; }

        public void OnUploadAppDiagnosisResult(UploadAppDiagnosisResponse result)
        {
            LastResult = result;
            if (result == null || !result.IsOperationSuccess)
            {
                ShareLogHelper.Instance.Warning("Upload failed: " + (result == null ? "no answer" : result.ErrorMessage), "Diagnosis");
            }
        }
    }
}
