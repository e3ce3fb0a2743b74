/// <summary>
/// Wraps one value as a JSON request body: new ValueModel&lt;string&gt;("abc") is sent as {"value":"abc"}.
/// </summary>
public class ValueModel<T>
{
    public T value;

    public ValueModel(T value)
    {
        this.value = value;
    }
}
