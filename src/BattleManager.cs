/// <summary>
/// Singleton that holds a state byte, readable through p_State, along with the lifecycle methods
/// Init, Start, Sync, End and Update, all of which are empty.
/// </summary>
public class BattleManager : elSingleton<BattleManager>
{
    private byte m_state;
    private int m_teamId;
    private int m_memberNum;

    public byte p_State
    {
        get { return m_state; }
    }

    public void Init()
    {

    }

    public void Start()
    {

    }

    public void Sync()
    {

    }

    public void End()
    {

    }

    public void Update()
    {

    }
}
