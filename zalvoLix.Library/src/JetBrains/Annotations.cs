using System;
using System.Collections.Generic;

namespace zalvoLix.Library.JetBrains
{
  /// <summary>
  /// Indicates that the value of marked element could be <c>null</c> sometimes,
  /// so checking for <c>null</c> becomes necessary.
  /// </summary>
  /// <example><code>
  /// [CanBeNull] object Test() { return null; }
  /// void UseTest() {
  ///   var p = Test();
  ///   var s = p.ToString(); // Warning: Possible 'System.NullReferenceException'
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false)]
  public sealed class CanBeNullAttribute : Attribute { }

  /// <summary>
  /// Indicates that the value of marked element can never be <c>null</c>
  /// </summary>
  /// <example><code>
  /// [NotNull] object Foo() {
  ///   return null; // Warning: "Possible 'null' assignment"
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false)]
  public sealed class NotNullAttribute : Attribute { }

  /// <summary>
  /// Indicates that value of parameter is format string.
  /// </summary>
  /// <example><code>
  /// void Format([FormatString] string formatString, params object[] arguments)
  /// </code></example>
  [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false)]
  public sealed class StringFormatMethodAttribute : Attribute
  {
    /// <summary>
    /// The name of the parameter that holds the format string, as given to the constructor.
    /// </summary>
    readonly string myFormatParameterName;


    public StringFormatMethodAttribute(string formatParameterName)
    {
      myFormatParameterName = formatParameterName;
    }

  public string FormatParameterName
  {
    get
    {
      return myFormatParameterName;
    }
  }
  }

  /// <summary>
  /// Indicates parameter as invokes delegates, as action invoker.
  /// </summary>
  /// <example><code>
  /// void Foo(Action action) {
  ///   [InvokerParameterName] var _ = action;
  ///   action();
  /// }
  /// </code></example>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class InvokerParameterNameAttribute : Attribute { }

  /// <summary>
  /// Indicates that method is assertion method. For example: <code>Assert(string condition)</code> method has a condition
  /// which verifies programmer supposition.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
  public sealed class AssertionMethodAttribute : Attribute { }

  /// <summary>
  /// Indicates parameter as assertion condition.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
  public sealed class AssertionConditionAttribute : Attribute
  {
    /// <summary>
    /// The condition stored here tells analysis how to read the marked parameter.
    /// </summary>
    readonly AssertionConditionType myConditionType;


    public AssertionConditionAttribute(AssertionConditionType conditionType)
    {
      myConditionType = conditionType;
    }

    public AssertionConditionType ConditionType
    {
      get { return myConditionType; }
    }

  }

  /// <summary>
  /// Possible conditions for assertion methods. See <c>Assert(condition [, message])</c> method.
  /// </summary>
  public enum AssertionConditionType
  {
    /// <summary>
    /// Used for most Assert(condition [, message]) methods: mark argument which is expected to be evaluate to true.
    /// </summary>
    IS_TRUE,

    /// <summary>
    /// Used for most Assert(condition [, message]) methods: mark argument which is expected to be evaluate to false.
    /// </summary>
    IS_FALSE,

    /// <summary>
    /// Used for Assert(object value) which expected to fail if value is null.
    /// </summary>
    IS_NULL,

    /// <summary>
    /// Used for Assert(object value) which expected to fail if value in null.
    /// </summary>
    IS_NOT_NULL
  }

  /// <summary>
  /// Indicates method, which interrupts any program execution upon completion of invocation,
  /// usually it throws exception or terminates process.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
  public sealed class TerminatesProgramAttribute : Attribute { }

  /// <summary>
  /// Indicates that the marked type is used implicitly, e.g. via reflection, so this should not be removed by linker,
  /// and should not be reported as unused by static code analysis.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, Inherited = false)]
  public class UsedImplicitlyAttribute : Attribute
  {
    /// <summary>
    /// The parameterless form uses Default, which is 0 in the flags enum.
    /// </summary>
    public UsedImplicitlyAttribute() : this(ImplicitUseFlags.Default) { }

    public UsedImplicitlyAttribute(ImplicitUseFlags flags)
    {
      Flags = flags;
    }

    /// <summary>
    /// Marked as used because analysis tools read the flags through reflection.
    /// </summary>
    [UsedImplicitly]
    public ImplicitUseFlags Flags  { get;private set;}
  }

  /// <summary>
  /// Indicates that the marked type is intended to be used implicitly, e.g. via reflection.
  /// For types, will make code analysis to treat all visible fields / methods /properties
  /// / events of the type  as used implicitly.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public class MeansImplicitUseAttribute : Attribute
  {
    /// <summary>
    /// The constructors are only called when the attribute is applied, so they are marked to avoid
    /// unused warnings.
    /// </summary>
    [UsedImplicitly]
    public MeansImplicitUseAttribute() : this(ImplicitUseFlags.Default) { }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseFlags flags)
    {
      Flags = flags;
    }

    [UsedImplicitly]
    public ImplicitUseFlags Flags { get;private set;}

  }

  /// <summary>
  /// Specify the details of implicitly used symbol when it is marked
  /// with <see cref="MeansImplicitUseAttribute"/>.
  /// </summary>
  [Flags]
  public enum ImplicitUseFlags
  {
    /// <summary>
    /// Method, property or etc. is used implicitly from the code. That means that the method, property is likely to be unused,
    /// unless it is used implicitly. For types, it means that type and its members used implicitly.
    /// This is a default value for attributes such as <see cref="UsedImplicitlyAttribute"/> and <see cref="MeansImplicitUseAttribute"/>.
    /// </summary>
    Default = 0,
    /// <summary>
    /// Only entity marked with attribute is used implicitly (i.e. assigned, invoked, etc.).
    /// </summary>
    Itself = 1,
    /// <summary>
    /// Indicates implicit use of an entity with which marked entity is bound. For example, assignment (for fields and locals),
    /// base method invocation (for method overrides), etc.
    /// </summary>
    Use = 2,
  }

  /// <summary>
  /// Indicates that the marked type cannot have equality operators applied to.
  /// </summary>
  /// <example>The following class will be marked as not supporting the equality operator:
  /// <code>
  /// [CannotApplyEqualityOperator]
  /// class NoEquality { }
  /// 
  /// class UserClass {
  ///   public void Foo() {
  ///     var ne = new NoEquality();
  ///     var b = ne == null; // Warning.
  /// 
  ///     if (ne != null) { } // Warning.
  ///   }
  /// }
  /// </code>
  /// </example>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false)]
  public sealed class CannotApplyEqualityOperatorAttribute : Attribute
  {
  }

  /// <summary>
  /// When applied to a target attribute, specifies that a user of the decorate attribute type
  /// must inherit from the specified type.
  /// </summary>
  /// <example><code>
  /// [BaseTypeRequired(typeof(Attribute)] // Warn if the user's attribute does not inherit from Attribute.
  /// class ProgrammingAttribute : Attribute {
  /// }
  /// </code></example>
  [BaseTypeRequired(typeof(Attribute))]
  [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
  public sealed class BaseTypeRequiredAttribute : Attribute
  {
    /// <summary>
    /// The array is stored as passed in, and a null argument gives a null BaseTypes.
    /// </summary>
    public BaseTypeRequiredAttribute(params Type[] baseTypes)
    {
      myBaseTypes = baseTypes;
    }
    
    private readonly Type[] myBaseTypes;

    public IEnumerable<Type> BaseTypes
    {
      get { return myBaseTypes; }
    }
  }
}
