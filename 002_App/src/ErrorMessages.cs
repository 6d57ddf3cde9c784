using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class ErrorMessages
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal ErrorMessages()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(ErrorMessages).FullName, typeof(ErrorMessages).Assembly);
        }
        return resourceManager;
    }

    public static string AdjustmentTitle()
    {
        return GetResourceManager().GetString(nameof(AdjustmentTitle), resourceCulture);
    }

    public static string AngleToleranceExceeded()
    {
        return GetResourceManager().GetString(nameof(AngleToleranceExceeded), resourceCulture);
    }

    public static string ConfirmSettingQuestion()
    {
        return GetResourceManager().GetString(nameof(ConfirmSettingQuestion), resourceCulture);
    }

    public static string ControlCheckFailed()
    {
        return GetResourceManager().GetString(nameof(ControlCheckFailed), resourceCulture);
    }

    public static string DistanceToleranceExceeded()
    {
        return GetResourceManager().GetString(nameof(DistanceToleranceExceeded), resourceCulture);
    }

    public static string ErrorHeading()
    {
        return GetResourceManager().GetString(nameof(ErrorHeading), resourceCulture);
    }

    public static string ErrorTitle()
    {
        return GetResourceManager().GetString(nameof(ErrorTitle), resourceCulture);
    }

    public static string ExecutionText()
    {
        return GetResourceManager().GetString(nameof(ExecutionText), resourceCulture);
    }

    public static string FixedDirectionIncomplete()
    {
        return GetResourceManager().GetString(nameof(FixedDirectionIncomplete), resourceCulture);
    }

    public static string GetErrorTitle()
    {
        return GetResourceManager().GetString(nameof(GetErrorTitle), resourceCulture);
    }

    public static string GetMissingSection()
    {
        return GetResourceManager().GetString(nameof(GetMissingSection), resourceCulture);
    }

    public static string GetProjectReadOnly()
    {
        return GetResourceManager().GetString(nameof(GetProjectReadOnly), resourceCulture);
    }

    public static string IdenticalPoints()
    {
        return GetResourceManager().GetString(nameof(IdenticalPoints), resourceCulture);
    }

    public static string InconsistentSums()
    {
        return GetResourceManager().GetString(nameof(InconsistentSums), resourceCulture);
    }

    public static string InvalidPointId()
    {
        return GetResourceManager().GetString(nameof(InvalidPointId), resourceCulture);
    }

    public static string MissingObservations()
    {
        return GetResourceManager().GetString(nameof(MissingObservations), resourceCulture);
    }

    public static string MissingOrientationQuestion()
    {
        return GetResourceManager().GetString(nameof(MissingOrientationQuestion), resourceCulture);
    }

    public static string MultipleFixedDirections()
    {
        return GetResourceManager().GetString(nameof(MultipleFixedDirections), resourceCulture);
    }

    public static string NoRedundancy()
    {
        return GetResourceManager().GetString(nameof(NoRedundancy), resourceCulture);
    }

    public static string NoResultsToApply()
    {
        return GetResourceManager().GetString(nameof(NoResultsToApply), resourceCulture);
    }

    public static string NoUnknowns()
    {
        return GetResourceManager().GetString(nameof(NoUnknowns), resourceCulture);
    }

    public static string ObservationCountMismatch()
    {
        return GetResourceManager().GetString(nameof(ObservationCountMismatch), resourceCulture);
    }

    public static string PointNotConnected()
    {
        return GetResourceManager().GetString(nameof(PointNotConnected), resourceCulture);
    }

    public static string PointNotFound()
    {
        return GetResourceManager().GetString(nameof(PointNotFound), resourceCulture);
    }

    public static string PointUnderdetermined()
    {
        return GetResourceManager().GetString(nameof(PointUnderdetermined), resourceCulture);
    }

    public static string PointWithoutHeight()
    {
        return GetResourceManager().GetString(nameof(PointWithoutHeight), resourceCulture);
    }

    public static string PointWithoutPosition()
    {
        return GetResourceManager().GetString(nameof(PointWithoutPosition), resourceCulture);
    }

    public static string ProgressAccuracy()
    {
        return GetResourceManager().GetString(nameof(ProgressAccuracy), resourceCulture);
    }

    public static string ProgressChecking()
    {
        return GetResourceManager().GetString(nameof(ProgressChecking), resourceCulture);
    }

    public static string ProgressConstraints()
    {
        return GetResourceManager().GetString(nameof(ProgressConstraints), resourceCulture);
    }

    public static string ProgressCorrections()
    {
        return GetResourceManager().GetString(nameof(ProgressCorrections), resourceCulture);
    }

    public static string ProgressDesignMatrix()
    {
        return GetResourceManager().GetString(nameof(ProgressDesignMatrix), resourceCulture);
    }

    public static string ProgressInput()
    {
        return GetResourceManager().GetString(nameof(ProgressInput), resourceCulture);
    }

    public static string ProgressInversion()
    {
        return GetResourceManager().GetString(nameof(ProgressInversion), resourceCulture);
    }

    public static string ProgressNormalEquations()
    {
        return GetResourceManager().GetString(nameof(ProgressNormalEquations), resourceCulture);
    }

    public static string ProgressResiduals()
    {
        return GetResourceManager().GetString(nameof(ProgressResiduals), resourceCulture);
    }

    public static string ProgressSigma()
    {
        return GetResourceManager().GetString(nameof(ProgressSigma), resourceCulture);
    }

    public static string ReciprocalDistance()
    {
        return GetResourceManager().GetString(nameof(ReciprocalDistance), resourceCulture);
    }

    public static string ReferencePointNotFound()
    {
        return GetResourceManager().GetString(nameof(ReferencePointNotFound), resourceCulture);
    }

    public static string RemovePointQuestion()
    {
        return GetResourceManager().GetString(nameof(RemovePointQuestion), resourceCulture);
    }

    public static string SigmaOutOfRange()
    {
        return GetResourceManager().GetString(nameof(SigmaOutOfRange), resourceCulture);
    }

    public static string SingleDirection()
    {
        return GetResourceManager().GetString(nameof(SingleDirection), resourceCulture);
    }

    public static string TooFewHelmertPoints()
    {
        return GetResourceManager().GetString(nameof(TooFewHelmertPoints), resourceCulture);
    }

    public static string UnmatchedPointsQuestion()
    {
        return GetResourceManager().GetString(nameof(UnmatchedPointsQuestion), resourceCulture);
    }

    public static string ZeroDirectionAccuracy()
    {
        return GetResourceManager().GetString(nameof(ZeroDirectionAccuracy), resourceCulture);
    }

    public static string ZeroDistanceAccuracy()
    {
        return GetResourceManager().GetString(nameof(ZeroDistanceAccuracy), resourceCulture);
    }

    public static string npp()
    {
        return GetResourceManager().GetString(nameof(npp), resourceCulture);
    }

    public static string npq()
    {
        return GetResourceManager().GetString(nameof(npq), resourceCulture);
    }

    public static string npr()
    {
        return GetResourceManager().GetString(nameof(npr), resourceCulture);
    }

    public static string npu()
    {
        return GetResourceManager().GetString(nameof(npu), resourceCulture);
    }

    public static string nqf()
    {
        return GetResourceManager().GetString(nameof(nqf), resourceCulture);
    }

    public static string nqh()
    {
        return GetResourceManager().GetString(nameof(nqh), resourceCulture);
    }

    public static string nqi()
    {
        return GetResourceManager().GetString(nameof(nqi), resourceCulture);
    }

    public static string nqj()
    {
        return GetResourceManager().GetString(nameof(nqj), resourceCulture);
    }

    public static string nqk()
    {
        return GetResourceManager().GetString(nameof(nqk), resourceCulture);
    }

    public static string nqr()
    {
        return GetResourceManager().GetString(nameof(nqr), resourceCulture);
    }

    public static string nqt()
    {
        return GetResourceManager().GetString(nameof(nqt), resourceCulture);
    }

    public static string nqu()
    {
        return GetResourceManager().GetString(nameof(nqu), resourceCulture);
    }

    public static string nqx()
    {
        return GetResourceManager().GetString(nameof(nqx), resourceCulture);
    }

    public static string nre()
    {
        return GetResourceManager().GetString(nameof(nre), resourceCulture);
    }

    public static string nrg()
    {
        return GetResourceManager().GetString(nameof(nrg), resourceCulture);
    }

    public static string nri()
    {
        return GetResourceManager().GetString(nameof(nri), resourceCulture);
    }

    public static string nrt()
    {
        return GetResourceManager().GetString(nameof(nrt), resourceCulture);
    }

    public static string nru()
    {
        return GetResourceManager().GetString(nameof(nru), resourceCulture);
    }

    public static string nrw()
    {
        return GetResourceManager().GetString(nameof(nrw), resourceCulture);
    }

    public static string nrx()
    {
        return GetResourceManager().GetString(nameof(nrx), resourceCulture);
    }

    public static string nrz()
    {
        return GetResourceManager().GetString(nameof(nrz), resourceCulture);
    }

    public static string nsa()
    {
        return GetResourceManager().GetString(nameof(nsa), resourceCulture);
    }

    public static string nsb()
    {
        return GetResourceManager().GetString(nameof(nsb), resourceCulture);
    }

    public static string nsc()
    {
        return GetResourceManager().GetString(nameof(nsc), resourceCulture);
    }
}
