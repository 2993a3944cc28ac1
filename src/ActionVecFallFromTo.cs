/// <summary>
/// Moves a transform along a ballistic path in local x and y, with x = from.x + v0.x·t, y = from.y
/// + v0.y·t + g·t²/2, and z held at from.z. setInfo derives the duration from checkEndTime, which
/// uses the x distance over v0.x when v0.x is nonzero. Otherwise it takes the later root of the y
/// equation: from.y 0, to.y -600, v0.y -100 and g -2500 give about 0.654. A negative root term
/// yields 0, which makes startFall snap at once. Update clamps y between the endpoints, and on
/// finishing it snaps to the destination and passes the overrun time to end_action.
/// </summary>
public class ActionVecFallFromTo : ActionBase
{
    private bool	is_moving;

    private UnityEngine.Vector3	from_vec;
    private UnityEngine.Vector3	to_vec;
    private UnityEngine.Transform	        target_obj;

    private float gravity_value             = -2500;
    private UnityEngine.Vector3     v0      = new UnityEngine.Vector3();

    public void setInfo (UnityEngine.Transform t_target, UnityEngine.Vector3 t_from, UnityEngine.Vector3 t_to, System.Action<float> t_end_action, float t_v0_x = 0, float t_v0_y = -100, float t_gravity_value = -2500)
    {
        target_obj		    = t_target;
        from_vec		    = t_from;
        to_vec			    = t_to;

        v0.x         = t_v0_x;
        v0.y         = t_v0_y;
        gravity_value   = t_gravity_value;

        end_time = checkEndTime(from_vec, to_vec, v0.x, v0.y, gravity_value);
        end_action		    = t_end_action;
    }

    public void startFall (float t_start_time)
    {
        if (end_time <= 0)
        {
            target_obj.localPosition = to_vec;
            if (UnityEngine.Object.ReferenceEquals(end_action, null) == false)
                end_action(t_start_time);

            is_moving	= false;

            return;
        }

        if (t_start_time >= end_time)
        {
            target_obj.localPosition = to_vec;
            if (UnityEngine.Object.ReferenceEquals(end_action, null) == false)
                end_action(t_start_time - end_time);

            is_moving	= false;

            return;
        }

        time_value	    = t_start_time;

        target_obj.localPosition = new UnityEngine.Vector3(from_vec.x + v0.x * time_value
                                                           , from_vec.y + (v0.y * time_value + gravity_value * time_value * time_value / 2)
                                                           , from_vec.z);

        is_moving		= true;
    }

    public override void Update (float tDeltaTime)
    {
        if (is_moving == true)
        {
            time_value += tDeltaTime;

            if (time_value >= end_time)
            {
                target_obj.localPosition = to_vec;
                if (UnityEngine.Object.ReferenceEquals(end_action, null) == false)
                    end_action(time_value - end_time);

                is_moving = false;
            }
            else
            {
                target_obj.localPosition = new UnityEngine.Vector3(from_vec.x + v0.x * time_value
                                                                   , UnityEngine.Mathf.Clamp((from_vec.y + (v0.y * time_value + gravity_value * time_value * time_value / 2))
                                                                                             , UnityEngine.Mathf.Min(to_vec.y, from_vec.y), UnityEngine.Mathf.Max(to_vec.y, from_vec.y))
                                                                   , from_vec.z);
            }
        }
    }

    public static float checkEndTime (UnityEngine.Vector3 t_from, UnityEngine.Vector3 t_to, float t_v0_x = 0, float t_v0_y = -100, float t_gravity_value = -2500)
    {
        if (t_v0_x != 0)
            return UnityEngine.Mathf.Abs((t_to.x - t_from.x) / t_v0_x);

        float root_value    = t_v0_y * t_v0_y + 2 * t_gravity_value * (t_to.y - t_from.y);
        if (root_value >= 0)
        {
            float finish_time_1 = (-t_v0_y + UnityEngine.Mathf.Sqrt(root_value)) / t_gravity_value;
            float finish_time_2 = (-t_v0_y - UnityEngine.Mathf.Sqrt(root_value)) / t_gravity_value;

            return UnityEngine.Mathf.Max(finish_time_1, finish_time_2);
        }
        else
            return 0;
    }

    public static UnityEngine.Vector3 checkEndVector (UnityEngine.Vector3 t_from, UnityEngine.Vector3 t_to, float t_v0_x = 0, float t_v0_y = -100, float t_gravity_value = -2500)
    {
        float end_time    = checkEndTime(t_from, t_to, t_v0_x, t_v0_y, t_gravity_value);

        return (new UnityEngine.Vector3(t_v0_x, t_v0_y) + new UnityEngine.Vector3(0, t_gravity_value) * end_time);
    }
}
