/*
 * Registers two-way AutoMapper conversions between the domain contract types for an MQTT interface
 * configuration and their generated protobuf types. Plain classes map field by field through
 * ReverseMap. The protocol version enum is converted through an explicit case table. The contract
 * side models connection, authentication and TLS as base classes with derived types, while
 * protobuf models each one as a oneof wrapper. Custom constructors switch on the runtime type or
 * on the oneof case that is set, then hand the inner value back to the mapper, so the per-variant
 * maps in this profile must exist for those calls to succeed.
 */
using AutoMapper;
using Lanlafen.DORSANEX.Grpc.ProtoContracts;
using MqttInterfaceConfiguration = Lanlafen.DORSANEX.Grpc.ProtoContracts.MqttInterfaceConfiguration;

namespace Lanlafen.DORSANEX.Grpc.Mapping;


public class MqttInterfaceProtoMapProfile : Profile
{
    public MqttInterfaceProtoMapProfile()
    {
        // The top-level configuration map depends on every nested member type having its own map
        // in this profile, including the oneof maps for connection, authentication and TLS.
        CreateMap<Contracts.MqttInterfaceConfiguration, MqttInterfaceConfiguration>()
            .ReverseMap();
        
        // Contract names count MQTT protocol levels while proto names use spec versions, so
        // Version4 becomes ProtocolVersionV311 (proto value 1); any unlisted value throws rather
        // than passing through by number.
        CreateMap<Contracts.MqttProtocolVersion, MqttProtocolVersionEnum>()
            .ConvertUsing((src, dst) => src switch
            {
                Contracts.MqttProtocolVersion.Version3 => MqttProtocolVersionEnum.ProtocolVersionV300,
                Contracts.MqttProtocolVersion.Version4 => MqttProtocolVersionEnum.ProtocolVersionV311,
                Contracts.MqttProtocolVersion.Version5 => MqttProtocolVersionEnum.ProtocolVersionV500,
                _ => throw new InvalidOperationException()
            });
        // Inverse of the table above; both tables must change together when a version is added.
        CreateMap<MqttProtocolVersionEnum,Contracts.MqttProtocolVersion>()
            .ConvertUsing((src, dst) => src switch
            {
                MqttProtocolVersionEnum.ProtocolVersionV300 => Contracts.MqttProtocolVersion.Version3,
                MqttProtocolVersionEnum.ProtocolVersionV311 => Contracts.MqttProtocolVersion.Version4,
                MqttProtocolVersionEnum.ProtocolVersionV500 => Contracts.MqttProtocolVersion.Version5,
                _ => throw new InvalidOperationException()
            });
        
        
        //One Of mapping Connection
        CreateMap<Contracts.MqttConnection, MqttConnectionOneOf>()
            .ConstructUsing((src, ctx) =>
            {
                var m = ctx.Mapper;
                var result = new MqttConnectionOneOf();
                // Picks the oneof case from the runtime type of the contract connection; only the
                // TCP variant is handled, and any other subtype throws.
                switch (src)
                {
                    case Contracts.MqttTcpConnection mqttTcpConnection:
                        result.Tcp = m.Map<MqttTcpConnection>(mqttTcpConnection);
                        break;
                    default:
                        throw new NotImplementedException(
                            "Mapping 'base->OneOf' is not supported for type: " + src.GetType());
                }
                // The wrapper built here is the final result; the ForAllMembers ignore that
                // follows stops AutoMapper from then mapping members onto it by name.
                return result;
            })
            .ForAllMembers(x => x.Ignore());
        // Builds the derived contract connection from whichever oneof case is set; Host and Port
        // are ignored so AutoMapper does not try to fill them from the wrapper after construction.
        CreateMap<MqttConnectionOneOf, Contracts.MqttConnection>()
            .ForMember(x => x.Host, x => x.Ignore())
            .ForMember(x => x.Port, x => x.Ignore())
            .ConstructUsing((src, ctx) =>
            {
                var m = ctx.Mapper;
                switch (src.ValueCase)
                {
                    case MqttConnectionOneOf.ValueOneofCase.Tcp:
                        return m.Map<Contracts.MqttTcpConnection>(src.Tcp);
                }
                // Reached when no case matches, including an unset oneof whose ValueCase is None.
                throw new NotImplementedException(
                    "Mapping 'OneOf->base' is not supported for type: " + src.ValueCase.GetType());
            });
        // Allows a proto base connection message to be mapped straight to a contract TCP
        // connection.
        CreateMap<MqttConnection,Contracts.MqttTcpConnection>();

        
        CreateMap<Contracts.MqttConnection, MqttConnection>()
            .ReverseMap();
        // The proto TCP message carries the shared connection fields in a nested Base message,
        // filled here from the same contract object through the base connection map.
        CreateMap<Contracts.MqttTcpConnection, MqttTcpConnection>()
            .ForMember(x=>x.Base,x=>x.MapFrom(source=>source))
            .ReverseMap();
        
        
        
        
        //One Of mapping 
        CreateMap<Contracts.MqttAnonymousCredentials, MqttAnonymousCredentials>()
            .ReverseMap(); 
        
        CreateMap<Contracts.MqttUserNameAndPasswordCredentials, MqttUserNameAndPasswordCredentials>()
            .ReverseMap();
        
        CreateMap<Contracts.MqttAuthentication, MqttAuthenticationOneOf>()
            .ConstructUsing((src, ctx) =>
            {
                var m = ctx.Mapper;
                var result = new MqttAuthenticationOneOf();
                // Anonymous and user name/password credentials each go to their own oneof field;
                // setting one field of a protobuf oneof makes it the active case.
                switch (src)
                {
                    case Contracts.MqttAnonymousCredentials anonymousCredentials:
                        result.Anonymous = m.Map<MqttAnonymousCredentials>(anonymousCredentials);
                        break;
                    case Contracts.MqttUserNameAndPasswordCredentials userNameAndPasswordCredentials:
                        result.Credentials = m.Map<MqttUserNameAndPasswordCredentials>(userNameAndPasswordCredentials);
                        break;
                    default:
                        throw new NotImplementedException(
                            "Mapping 'base->OneOf' is not supported for type: " + src.GetType());
                }
                return result;
            })
            .ForAllMembers(x => x.Ignore());
        // Returns the derived contract credentials for the set case, and all members are ignored
        // afterwards so nothing overwrites the constructed instance.
        CreateMap<MqttAuthenticationOneOf, Contracts.MqttAuthentication>()
            .ConstructUsing((src, ctx) =>
            {
                var m = ctx.Mapper;
                switch (src.ValueCase)
                {
                    case MqttAuthenticationOneOf.ValueOneofCase.Anonymous:
                        return m.Map<Contracts.MqttAnonymousCredentials>(src.Anonymous);
                    case MqttAuthenticationOneOf.ValueOneofCase.Credentials:
                        return m.Map<Contracts.MqttUserNameAndPasswordCredentials>(src.Credentials);
                }
                throw new NotImplementedException(
                    "Mapping 'OneOf->base' is not supported for type: " + src.ValueCase.GetType());
            })
            .ForAllMembers(x => x.Ignore());
        
        
        CreateMap<Contracts.MqttCertificateTls, MqttCertificateTls>()
            .ReverseMap();
        
        CreateMap<Contracts.MqttNoTls, MqttNoTls>()
            .ReverseMap();
        
        CreateMap<Contracts.MqttTls, MqttTlsOneOf>()
            .ConstructUsing((src, ctx) =>
            {
                var m = ctx.Mapper;
                var result = new MqttTlsOneOf();
                // TLS follows the same pattern, with certificate-based and no-TLS variants as the
                // two supported cases.
                switch (src)
                {
                    case Contracts.MqttCertificateTls mqttCertificateTls:
                        result.CertificateTls = m.Map<MqttCertificateTls>(mqttCertificateTls);
                        break;
                    case Contracts.MqttNoTls mqttNoTls:
                        result.NoTls = m.Map<MqttNoTls>(mqttNoTls);
                        break;
                    default:
                        throw new NotImplementedException(
                            "Mapping 'base->OneOf' is not supported for type: " + src.GetType());
                }
                return result;
            })
            .ForAllMembers(x => x.Ignore());
        // Maps the TLS oneof back to the contract base type; an unset oneof falls through to the
        // exception.
        CreateMap<MqttTlsOneOf, Contracts.MqttTls>()
            .ConstructUsing((src, ctx) =>
            {
                var m = ctx.Mapper;
                switch (src.ValueCase)
                {
                    case MqttTlsOneOf.ValueOneofCase.CertificateTls:
                        return m.Map<Contracts.MqttCertificateTls>(src.CertificateTls);
                    case MqttTlsOneOf.ValueOneofCase.NoTls:
                        return m.Map<Contracts.MqttNoTls>(src.NoTls);
                }
                throw new NotImplementedException(
                    "Mapping 'OneOf->base' is not supported for type: " + src.ValueCase.GetType());
            });    
    }
}
