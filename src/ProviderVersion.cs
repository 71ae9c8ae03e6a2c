/// <summary>
/// HouseLayoutSolutionDto.ProviderVersion values: 1 the classic plan.
/// </summary>
public enum ProviderVersion
{
    OldVersion = 1,
}
