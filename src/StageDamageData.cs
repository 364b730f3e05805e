// Per-stage damage settings; the stage data holds none.
public class StageDamageData
{
}
